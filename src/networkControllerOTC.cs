/*
 * An empty component with no behaviour, held only as an OTC_ServiceEntry field.
 */
using UnityEngine;

public class networkControllerOTC : MonoBehaviour {

	
	
	
}

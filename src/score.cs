/*
 * Shows the static gameScore and shootSpeed in a GUIText and redraws it only when either value
 * changes.
 */
using UnityEngine;
/*********************************************
Simple script for managing the amount of score the player has
achieved while playing the game.
*********************************************/
public class score : MonoBehaviour {
	
	//create a static global variable so that it can be referenced
	//by any other script without having to make a reference. ie: score.gameScore;
	public static int gameScore = 0;
	/// <summary>
	/// Shared like gameScore; shown as the draw speed.
	/// </summary>
	public static float shootSpeed;
	
	private GUIText label;
	
	/// <summary>
	/// Copies of the last shown values, compared each frame so the label is rebuilt only on a
	/// change.
	/// </summary>
	private float currentSpeed;
	private int currentScore;
	
	// Use this for initialization
	void Start () {
		//get the text component
		label = this.GetComponent<GUIText>();
		//set the current score 
		currentScore = gameScore;
		currentSpeed = shootSpeed;
		//set the label to display the current score
		label.text = "Game Score:" 
					+ currentScore.ToString() 
					+ "\nDraw Speed:" 
					+ currentSpeed.ToString();
	}
	
	// Update is called once per frame
	void Update () {
		//check to see if the score has been changed by another script
		if (currentScore != gameScore || currentSpeed != shootSpeed) {
			currentScore = gameScore;
			currentSpeed = shootSpeed;
			//display the new score
			label.text = "Game Score:" 
						+ currentScore.ToString() 
						+ "\nDraw Speed:" 
						+ currentSpeed.ToString() + " s";
		}
	}
}

/*
 * On each network view serialization, copies sTime from the writing side to the readers through
 * rTime. Both values reset to -1 whenever a level loads.
 */
using UnityEngine;

public class synchronizedData : MonoBehaviour
{

    public int sTime = -1;
    public int rTime = -1;

    void OnLevelWasLoaded(int id)
    {
        sTime=-1;
        rTime=-1; 
    }

   void OnSerializeNetworkView(BitStream stream, NetworkMessageInfo info)
    {
        if (stream.isWriting)
        {
            rTime=sTime;         
             stream.Serialize(ref rTime);
            return;
        }
        else
        {
            stream.Serialize(ref rTime);
            sTime= rTime;
            return;
        }  

    }   
}

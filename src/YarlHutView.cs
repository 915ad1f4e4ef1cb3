/*
 * Shows influence popups by reusing a fixed pool of InfluenceMessage objects in turn.
 */
using UnityEngine;

public class YarlHutView : MonoBehaviour {

    public Transform[] messageParents;
    public InfluenceMessage[] messages;

    int counter
    {
        get { return _counter; }
        // Wraps through the pool. With 3 messages the index runs 0, 1, 2, 0, and an empty array
        // makes the modulo throw.
        set { _counter = value % messages.Length; }
    }
    private int _counter = 0;

    public void ShowInfluence(int stageNumber, float influenceCount)
    {
        // stageNumber must be a valid index into messageParents.
        SendInfluenceMessage("+" + NumbersConverter.ConvertNumberToString(influenceCount, false), messageParents[stageNumber]);
    }

    public void SendInfluenceMessage(string messageText, Transform messageParent)
    {
        messages[counter].Send(messageText, messageParent);
       
        counter+=1;
    }
}

/*
 * Fills an end-of-game panel with randomly picked text from a CSV asset and plays a scale tween on
 * each label it fills. Start calls ChooseText, which parses the CSV into a grid, counts the
 * entries in column 0 and draws two random indices. If a lose label is assigned, only it is filled
 * and animated; otherwise both win labels get distinct picks.
 */
using UnityEngine;
using System;

public class EndGameCSVHandler : MonoBehaviour {
	
    [SerializeField]
    UILabel message1;
    [SerializeField]
    UILabel message2;
    [SerializeField]
    UILabel loseMessage;
    [SerializeField]
    TweenScale message1Scale;
    [SerializeField]
    TweenScale message2Scale;
    [SerializeField]
    TweenScale loseMessageScale;
    [SerializeField]
    TextAsset csv;
    public GameObject[] timeBoxObjects;
    string[,] parseText;

    /// <summary>
    /// The panel picks its messages as it appears.
    /// </summary>
    void Start()
    {
        ChooseText();
    }

    /// <summary>
    /// A win panel shows two messages of column 0; a lose panel (the one with loseMessage) shows
    /// one of column 1.
    /// </summary>
    public void ChooseText()
    {
        parseText = CSVReader.SplitCsvGrid(csv.text);

        int endMsgAmount = 0;
        // Counts cells in column 0 up to the first null; that count also bounds the column 1 index
        // used for the lose text.
        while(parseText[0, endMsgAmount] != null)
        {
            endMsgAmount++;    
        }
        
        int rnd1 = UnityEngine.Random.Range(0, endMsgAmount);
        int rnd2 = UnityEngine.Random.Range(0, endMsgAmount);

        // Redraws rnd2 so the two win messages differ; with one message both stay 0, since this
        // loop could never end.
        if(rnd2 == rnd1 && endMsgAmount > 1)
        {       
            while(rnd1 == rnd2)
            {
                rnd2 = UnityEngine.Random.Range(0, endMsgAmount);
            }
        }
        
        if (loseMessage != null)
        {
            loseMessage.text = parseText[1, rnd1];
            // Resetting before PlayForward makes the tween replay from its start on every
            // ChooseText call.
            loseMessageScale.ResetToBeginning();
            loseMessageScale.PlayForward();
            return;
        }

        message1.text = parseText[0, rnd1];
        message2.text = parseText[0, rnd2];

        message1Scale.ResetToBeginning();
        message1Scale.PlayForward();
        message2Scale.ResetToBeginning();
        message2Scale.PlayForward();
    }
}

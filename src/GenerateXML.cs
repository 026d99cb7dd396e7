using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class GenerateXML : MonoBehaviour
{
    private GameObject[] playerBases;

    //Scale applied to the saved base positions
    private float scale;

    [SerializeField]
    private string fileName = string.Empty;

	[SerializeField]
	private string groupName = string.Empty;

	[SerializeField]
	private string packName = string.Empty;

	[SerializeField]
	private int minCameraZoomLevel = 5;
	
    [SerializeField]
	private int maxCameraZoomLevel = 40;

	[SerializeField]
	private int defaultCameraZoomLevel = 20;

    [SerializeField]
    private int selectionMenuRow;

    [SerializeField]
    private int selectionMenuColumn;

    [SerializeField]
    private bool needsPaywall;

	[SerializeField]
	private int secondsGold1;

	[SerializeField]
	private int secondsGold2;

	[SerializeField]
	private int secondsGold3;

    public void OnClick()
    {
        // Only an empty name is refused; the name is used as-is in the output path, so the file is
        // overwritten without asking.
        if(fileName == string.Empty)
        {
            Debug.LogWarning("Please enter a file name to save as");
            return;
        }

        LoadLevelData();
    }

    void LoadLevelData()
    {
        //Tracking the bases at the start of the level
        List<GameObject> redBase = new List<GameObject>();
        List<GameObject> greenBase = new List<GameObject>();
        List<GameObject> orangeBase = new List<GameObject>();
        List<GameObject> unalignedBase = new List<GameObject>();

        //Ensure that our base scale is always correct
        float idealScale = 1;
        // Positions are saved as world position times this factor, so the file is independent of
        // how large the "Level GameScreen" object is scaled in the scene. Example: a screen scaled
        // to 2 gives scale 0.5, so a base at world x 8 is saved as 4. A screen scale of 0 would
        // make the factor infinite, and a missing object throws before anything is written.
        scale = idealScale / GameObject.Find("Level GameScreen").transform.localScale.x;

        //Gather all the player bases
        playerBases = GameObject.FindGameObjectsWithTag("PlayerBase");

        //Look for all the units on the battlefield
        GameObject[] baseList = GameObject.FindGameObjectsWithTag("Base");

        foreach(GameObject baseSystem in baseList)
        {
            // Bases are sorted by exact GameObject name. A renamed or duplicated base (for example
            // "GreenBase (1)") matches no case and is silently left out of the file.
            switch (baseSystem.name)
            {
                case "GreenBase":
                    greenBase.Add(baseSystem);
                break;

                case "RedBase":
                    redBase.Add(baseSystem);
                break;

				case "OrangeBase":
					orangeBase.Add(baseSystem);
				break;

                case "UnalignedBase":
                    unalignedBase.Add(baseSystem);
                break;
            }
        }

        //Prepping and creating the XML file for the level
        XmlDocument xDoc = new XmlDocument();
        xDoc.RemoveAll();

        XmlElement root = xDoc.CreateElement("Level");
        xDoc.AppendChild(root);

        //Tag for all the header info in the level
        XmlElement Header = xDoc.CreateElement("LevelData");
        // FirstChild is the root "Level" element appended just above. Header, the three power
        // sections, the AI sections, Player and Unaligned are all direct children of it, in the
        // order they are appended.
        xDoc.FirstChild.AppendChild(Header);
        XmlNode HeadXNode = Header;

        //Create a free power tag for red
        XmlElement FreePowers1 = xDoc.CreateElement("RedPowers");
        xDoc.FirstChild.AppendChild(FreePowers1);

        //Create a free power tag for orange
        XmlElement FreePowers2 = xDoc.CreateElement("OrangePowers");
        xDoc.FirstChild.AppendChild(FreePowers2);

        //Create a free power tag for green
        XmlElement FreePowers3 = xDoc.CreateElement("GreenPowers");
        xDoc.FirstChild.AppendChild(FreePowers3);

        //Create the tag to store the file name of the level
        XmlElement LevelFileName = xDoc.CreateElement("STRING");
        LevelFileName.SetAttribute("FileName", fileName);
        HeadXNode.AppendChild(LevelFileName);

		//Create the tag to store the pack name the level will be in
		XmlElement LevelGroupName = xDoc.CreateElement("STRING");
		LevelGroupName.SetAttribute("Name", groupName);
		HeadXNode.AppendChild(LevelGroupName);

		//Create the tag to store the list name the level will be in
		XmlElement LevelListName = xDoc.CreateElement("STRING");
		LevelListName.SetAttribute("PackName", packName);
		HeadXNode.AppendChild(LevelListName);

		//Create the tag to store the minimum camera zoom level
		XmlElement minCameraZoomLevelElement = xDoc.CreateElement("INT");
		minCameraZoomLevelElement.SetAttribute("MinCameraZoom", minCameraZoomLevel.ToString());
		HeadXNode.AppendChild(minCameraZoomLevelElement);
		
        //Create the tag to store the maximum camera zoom level
		XmlElement maxCameraZoomLevelElement = xDoc.CreateElement("INT");
		maxCameraZoomLevelElement.SetAttribute("MaxCameraZoom", maxCameraZoomLevel.ToString());
		HeadXNode.AppendChild(maxCameraZoomLevelElement);

		//Create the tag to store the default camera zoom level
		XmlElement defaultCameraZoomLevelElement = xDoc.CreateElement("INT");
		defaultCameraZoomLevelElement.SetAttribute("DefaultCameraZoom", defaultCameraZoomLevel.ToString());
		HeadXNode.AppendChild(defaultCameraZoomLevelElement);

        //Create the tag to store the menu menu position in the selection screen row
        XmlElement selectionMenuRowElement = xDoc.CreateElement("INT");
        selectionMenuRowElement.SetAttribute("MenuRowIndex", selectionMenuRow.ToString());
        HeadXNode.AppendChild(selectionMenuRowElement);

        //Create the tag to store the menu menu position in the selection screen column
        XmlElement selectionMenuColumnElement = xDoc.CreateElement("INT");
        selectionMenuColumnElement.SetAttribute("MenuColumnIndex", selectionMenuColumn.ToString());
        HeadXNode.AppendChild(selectionMenuColumnElement);

        //Create the tag to store whether the level waits behind the paywall
        XmlElement needsPaywallElement = xDoc.CreateElement("BOOL");
        needsPaywallElement.SetAttribute("NeedsPaywall", needsPaywall.ToString());
        HeadXNode.AppendChild(needsPaywallElement);

		//Creating the NeighborSize
		XmlElement NeighborSize = xDoc.CreateElement("FLOAT");
		Transform neighborRing = GameObject.Find("NeighborRing").transform;
		// Only the x scale of the "NeighborRing" object is saved, so the ring is assumed to be
		// scaled evenly. A missing object throws and nothing is saved.
		NeighborSize.SetAttribute("NeighborSize", neighborRing.localScale.x.ToString());
		HeadXNode.AppendChild(NeighborSize);

        //Get a count of each types free power that are player controlled at the start
        Dictionary<AIPowers.PowerType, int> freePower = new Dictionary<AIPowers.PowerType, int>();

        // Counts every non-none power in freePowers, by type. A type with a count of zero gets no
        // element, so a reader has to treat a missing "<Type>FreePower" attribute as zero.
        foreach(AIPowers powerUp in freePowers)
        {
            if(powerUp.powerType != AIPowers.PowerType.none)
            {
                //Add it to the dictionary if it does not already exist
                if (!freePower.ContainsKey(powerUp.powerType))
                {
                    freePower.Add(powerUp.powerType, 1);
                }
                else
                {
                    //Otherwise, increment
                    freePower[powerUp.powerType] += 1;
                }
            }
        }

        foreach (KeyValuePair<AIPowers.PowerType, int> power in freePower)
        {
            //Create the element
            XmlElement element = xDoc.CreateElement("INT");
            // The attribute name is built from the enum member name, so renaming a PowerType
            // member changes the key written to the file.
            element.SetAttribute(power.Key.ToString() + "FreePower", power.Value.ToString());
            HeadXNode.AppendChild(element);
        }

        //Lasers held by Red
        XmlElement RedLaser = xDoc.CreateElement("INT");
        // These twelve attributes are always written, even when a count is 0, unlike the free
        // power counts above.
        RedLaser.SetAttribute("RedLaser", FindPowerAmount("laser", "red").ToString());
        HeadXNode.AppendChild(RedLaser);

        //Cannons held by Red 
        XmlElement RedCannon = xDoc.CreateElement("INT");
        RedCannon.SetAttribute("RedCannon", FindPowerAmount("cannon", "red").ToString());
        HeadXNode.AppendChild(RedCannon);

        //Berserkers held by Red
        XmlElement RedBerserker = xDoc.CreateElement("INT");
        RedBerserker.SetAttribute("RedBerserker", FindPowerAmount("berserker", "red").ToString());
        HeadXNode.AppendChild(RedBerserker);

        //Reinforcments held by Red
        XmlElement RedEnforcments = xDoc.CreateElement("INT");
        RedEnforcments.SetAttribute("RedReinforcements", FindPowerAmount("reinforcements", "red").ToString());
        HeadXNode.AppendChild(RedEnforcments);

        //Lasers held by Green
        XmlElement GreenLaser = xDoc.CreateElement("INT");
        GreenLaser.SetAttribute("GreenLaser", FindPowerAmount("laser", "green").ToString());
        HeadXNode.AppendChild(GreenLaser);

        //Cannons held by Green 
        XmlElement GreenCannon = xDoc.CreateElement("INT");
        GreenCannon.SetAttribute("GreenCannon", FindPowerAmount("cannon", "green").ToString());
        HeadXNode.AppendChild(GreenCannon);

        //Berserkers held by Green
        XmlElement GreenBerserker = xDoc.CreateElement("INT");
        GreenBerserker.SetAttribute("GreenBerserker", FindPowerAmount("berserker", "green").ToString());
        HeadXNode.AppendChild(GreenBerserker);

        //Reinforcments held by Green
        XmlElement GreenEnforcements = xDoc.CreateElement("INT");
        GreenEnforcements.SetAttribute("GreenReinforcements", FindPowerAmount("reinforcements", "green").ToString());
        HeadXNode.AppendChild(GreenEnforcements);

        //Lasers held by Orange
        XmlElement OrangeLaser = xDoc.CreateElement("INT");
        OrangeLaser.SetAttribute("OrangeLaser", FindPowerAmount("laser", "orange").ToString());
        HeadXNode.AppendChild(OrangeLaser);

        //Cannons held by Orange 
        XmlElement OrangeCannon = xDoc.CreateElement("INT");
        OrangeCannon.SetAttribute("OrangeCannon", FindPowerAmount("cannon", "orange").ToString());
        HeadXNode.AppendChild(OrangeCannon);

        //Berserkers held by Orange
        XmlElement OrangeBerserker = xDoc.CreateElement("INT");
        OrangeBerserker.SetAttribute("OrangeBerserker", FindPowerAmount("berserker", "orange").ToString());
        HeadXNode.AppendChild(OrangeBerserker);

        //Reinforcments held by Orange
        XmlElement OrangeEnforcements = xDoc.CreateElement("INT");
        OrangeEnforcements.SetAttribute("OrangeReinforcements", FindPowerAmount("reinforcements", "orange").ToString());
        HeadXNode.AppendChild(OrangeEnforcements);


        //Count the actual number of ai players
        XmlElement AI = xDoc.CreateElement("INT");

        //Create the AI tags for each ai player
        int numAI = 0;

        // AI sections are numbered in the fixed order green, red, orange, skipping colours with no
        // bases. With only red and orange present, red becomes AI1 and orange AI2, so the number
        // alone does not identify a colour; the Color attribute does.
        if(greenBase.Count > 0)
        {
            numAI++;

            //Set up the tag for the green ai
            XmlElement GreenAI = xDoc.CreateElement("AI" + numAI);
            xDoc.FirstChild.AppendChild(GreenAI);
            XmlNode AGXML = GreenAI;

            //How many bases does green have?
            XmlElement baseGNum = xDoc.CreateElement("INT");
            baseGNum.SetAttribute("Bases", greenBase.Count.ToString());
            AGXML.AppendChild(baseGNum);

            //Pass in what color the AI is
            XmlElement teamG = xDoc.CreateElement("STRING");
            teamG.SetAttribute("Color", "Green");
            AGXML.AppendChild(teamG);

            //Go through the green bases
            for (int i = 0; i < greenBase.Count; i++)
            {
                //Set a tag for the base
                XmlElement baseNode = xDoc.CreateElement("BaseNode" + (i + 1));

                //All of the information will come from the bases stats object
                if (greenBase[i].transform.FindChild("Stats") == null)
                {
                    Debug.LogError("A Green base does not have a stats child");
                    return;
                }

                // GetComponent returns null if the Stats child has no BaseCreatorStats, and
                // CreateBaseNode would then throw on first use.
                BaseCreatorStats baseStatsScriptG = greenBase[i].transform.FindChild("Stats").GetComponent<BaseCreatorStats>();
                AGXML.AppendChild(CreateBaseNode(xDoc, baseNode, baseStatsScriptG));
            }
        }

        if(redBase.Count > 0)
        {
            numAI++;

            //Create the red ai tag
            XmlElement RedAI = xDoc.CreateElement("AI" + numAI);
            xDoc.FirstChild.AppendChild(RedAI);
            XmlNode ARXML = RedAI;

            //How many bases does red have?
            XmlElement baseRNum = xDoc.CreateElement("INT");
            baseRNum.SetAttribute("Bases", redBase.Count.ToString());
            ARXML.AppendChild(baseRNum);

            //Pass in what color the AI is
            XmlElement teamR = xDoc.CreateElement("STRING");
            teamR.SetAttribute("Color", "Red");
            ARXML.AppendChild(teamR);

            //Go through the red bases
            for (int i = 0; i < redBase.Count; i++)
            {
                //Set a tag for the base
                XmlElement baseNode = xDoc.CreateElement("BaseNode" + (i + 1));

                //All of the information will come from the bases stats object
                if (redBase[i].transform.FindChild("Stats") == null)
                {
                    Debug.LogError("A Red base does not have a stats child");
                    return;
                }

                BaseCreatorStats baseStatsScript = redBase[i].transform.FindChild("Stats").GetComponent<BaseCreatorStats>();
                ARXML.AppendChild(CreateBaseNode(xDoc, baseNode, baseStatsScript));
            }
        }

		if(orangeBase.Count > 0)
		{
			numAI++;

			//Create the orange ai tag
			XmlElement orangeAI = xDoc.CreateElement("AI" + numAI);
			xDoc.FirstChild.AppendChild(orangeAI);
			XmlNode AOXML = orangeAI;

			//How many bases does orange have?
			XmlElement baseONum = xDoc.CreateElement("INT");
			baseONum.SetAttribute("Bases", orangeBase.Count.ToString());
			AOXML.AppendChild(baseONum);

			//Pass in what color the AI is
			XmlElement teamO = xDoc.CreateElement("STRING");
			teamO.SetAttribute("Color", "Orange");
			AOXML.AppendChild(teamO);

			//Go through the orange bases
			for (int i = 0; i < orangeBase.Count; i++)
			{
				//Set a tag for the base
				XmlElement baseNode = xDoc.CreateElement("BaseNode" + (i + 1));

                //All of the information will come from the bases stats object
                if (orangeBase[i].transform.FindChild("Stats") == null)
                {
                    Debug.LogError("A Orange base does not have a stats child");
                    return;
                }

                BaseCreatorStats baseStatsScriptO = orangeBase[i].transform.FindChild("Stats").GetComponent<BaseCreatorStats>();
				AOXML.AppendChild(CreateBaseNode(xDoc, baseNode, baseStatsScriptO));
			}
		}

        //Create the tag for the total AI count
        AI.SetAttribute("AIPlayers", numAI.ToString());
        HeadXNode.AppendChild(AI);

        //Create the tag for the players node
        XmlElement Player = xDoc.CreateElement("Player");
        xDoc.FirstChild.AppendChild(Player);
        XmlNode PXML = Player;

        //How many bases does the player have?
        XmlElement baseNum = xDoc.CreateElement("INT");
        // The Player section is written even when there are no player bases; it then holds only
        // Bases="0".
        baseNum.SetAttribute("Bases", playerBases.Length.ToString());
        PXML.AppendChild(baseNum);

        //Go through the player bases
        for (int i = 0; i < playerBases.Length; i++)
        {
            //Set a tag for the base
            XmlElement baseNode = xDoc.CreateElement("BaseNode" + (i + 1));

            //All of the information will come from the bases stats object
            if (playerBases[i].transform.FindChild("Stats") == null)
            {
                Debug.LogError("A Player base does not have a stats child");
                return;
            }

            BaseCreatorStats baseStatsScript = playerBases[i].transform.FindChild("Stats").GetComponent<BaseCreatorStats>();
            PXML.AppendChild(CreateBaseNode(xDoc, baseNode, baseStatsScript));
        }

        //Create the tag for the unalgined node
        XmlElement Unaligned = xDoc.CreateElement("Unaligned");
        xDoc.FirstChild.AppendChild(Unaligned);
        XmlNode UXML = Unaligned;

        //How many unaligned bases are there?
        XmlElement uNum = xDoc.CreateElement("INT");
        uNum.SetAttribute("Bases", unalignedBase.Count.ToString());
        UXML.AppendChild(uNum);

        //Go through the unaligned bases
        for (int i = 0; i < unalignedBase.Count; i++)
        {
            //Set a tag for the base
            XmlElement baseNode = xDoc.CreateElement("BaseNode" + (i + 1));

            //All of the information will come from the bases stats object
            if (unalignedBase[i].transform.FindChild("Stats") == null)
            {
                Debug.LogError("An Unaligned base does not have a stats child");
                return;
            }

            BaseCreatorStats baseStatsScript = unalignedBase[i].transform.FindChild("Stats").GetComponent<BaseCreatorStats>();
            UXML.AppendChild(CreateBaseNode(xDoc, baseNode, baseStatsScript));
        }

        //Save the new file
        xDoc.Save(Application.dataPath + "/Resources/XML/" + fileName + ".xml");
        Debug.Log("Level saved as " + fileName + ".xml");
    }
    
    /// <summary>
    /// Adds a basenode with the config we are creating
    /// </summary>
    /// <param name="xDoc">the current xml file in creation</param>
    /// <param name="baseRef">Current point in the xml</param>
    /// <param name="baseStatsScript">the script that holds information to create a base with the current config</param>
    /// <returns>the base node that was created</returns>
    XmlNode CreateBaseNode(XmlDocument xDoc, XmlNode baseRef, BaseCreatorStats baseStatsScript)
    {
        //Create the tag to store what level the base is
        XmlElement baseLevelNode = xDoc.CreateElement("INT");
        baseLevelNode.SetAttribute("BaseLevel", baseStatsScript.BaseLevel.ToString());
        baseRef.AppendChild(baseLevelNode);

        //Create the tag to store the max size that this base can get to
        XmlElement maxLevelNode = xDoc.CreateElement("INT");
        maxLevelNode.SetAttribute("MaxLevel", baseStatsScript.MaxLevel.ToString());
        baseRef.AppendChild(maxLevelNode);

        //Create the tag to store the amount of units that this base will have on start
        XmlElement startingUnitsNode = xDoc.CreateElement("INT");
        //if starting units == 0, then use the number of units that are already on the map (children of the base)

        if (baseStatsScript.StartingUnits == 0)
        {
            // A StartingUnits value of 0 means "count what is placed": every child transform of
            // the Stats object counts as one unit, so any non-unit child placed there would be
            // counted too.
            startingUnitsNode.SetAttribute("StartingUnits", baseStatsScript.transform.childCount.ToString());
        }
        else
        {
            startingUnitsNode.SetAttribute("StartingUnits", baseStatsScript.StartingUnits.ToString());
        }

        baseRef.AppendChild(startingUnitsNode);

        //Create the tag to store this base's x position
        XmlElement xPosNode = xDoc.CreateElement("FLOAT");
        // Uses the parent's world position because the stats component sits on a "Stats" child of
        // the base. Multiplying by scale undoes the screen's scaling.
        xPosNode.SetAttribute("X", ((baseStatsScript.transform.parent.position.x) * scale).ToString());
        baseRef.AppendChild(xPosNode);

        //Create the tag to store this base's y position
        XmlElement yPosNode = xDoc.CreateElement("FLOAT");
        yPosNode.SetAttribute("Y", ((baseStatsScript.transform.parent.position.y) * scale).ToString());
        baseRef.AppendChild(yPosNode);

        //Create the tag to keep track of if we are destroying this base
        XmlElement destroyNode = xDoc.CreateElement("BOOL");
        // bool.ToString() writes "True" or "False", capitalised.
        destroyNode.SetAttribute("DestroyBase", baseStatsScript.DestroyBase.ToString());
        baseRef.AppendChild(destroyNode);

        //Return the base node
        return baseRef;
    }

    public List<AIPowers> freePowers;
    public List<AIPowers> redPowers;
    public List<AIPowers> greenPowers;
    public List<AIPowers> orangePowers;

    /// <summary>
    /// Returns how many entries in the team's list have the requested power type. An unrecognised
    /// powerName leaves the type as none, so entries of type none are counted instead. An
    /// unrecognised team gives 0.
    /// </summary>
    public int FindPowerAmount(string powerName, string team)
    {
        int sum = 0;

        AIPowers.PowerType power = AIPowers.PowerType.none;

        switch(powerName)
        {
            case ("laser"):
                power = AIPowers.PowerType.laser;
            break;

            case ("cannon"):
                power = AIPowers.PowerType.cannon;
            break;

            case ("berserker"):
                power = AIPowers.PowerType.berserker;
            break;

            case ("reinforcements"):
                power = AIPowers.PowerType.reinforcements;
            break;
        }

        switch(team)
        {
            case ("red"):
                // Throws if the list was never assigned. Unity normally fills serialized public
                // lists with an empty list, which gives a count of 0.
                foreach (AIPowers aiPower in redPowers)
                {
                    if(aiPower.powerType == power)
                    {
                        sum++;
                    }
                }
            break;

            case ("green"):
                foreach (AIPowers aiPower in greenPowers)
                {
                    if (aiPower.powerType == power)
                    {
                        sum++;
                    }
                }
                break;

            case ("orange"):
                foreach (AIPowers aiPower in orangePowers)
                {
                    if (aiPower.powerType == power)
                    {
                        sum++;
                    }
                }
                break;
        }

        return sum;
    }
}

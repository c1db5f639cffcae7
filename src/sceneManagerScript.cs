/*
 * Holds the game's shared state: a static GAMESTATE that other scripts read through isState and
 * set through the changeStateTo methods, tuning values parsed from an XML level file, and the wall
 * color palette. Awake handles first-launch PlayerPrefs and then parses the XML, and Start fills
 * the current palette and initializes the walls. Each frame, Update moves INITIALIZE to PLAY once
 * the blob and walls are ready, works out which wall matches the blob's color, and resets the
 * palette once per game over.
 */
using UnityEngine;
using System.Xml;
using System.Collections.Generic;

public class sceneManagerScript : MonoBehaviour {

    XmlDocument xmldoc = new XmlDocument();
    
    /// <summary>
    /// Four hues (rows) by four shades (columns); fetchFromXML overwrites these defaults with the
    /// file's COLORS entries.
    /// </summary>
    [HideInInspector]
    public Color32[,] allColorArray = { 
        {/*GOLD Columns*/     new Color32(242,185,28,255), new Color32(255,211,90,255), new Color32(255,230,158,255),  new Color32(201,148,3,255)   },
        {/*RED Columns*/      new Color32(249,16,15,255),  new Color32(255,88,88,255),  new Color32(253,130,129,255), new Color32(172,0,0,255)  },
        {/*BLUE Columns*/     new Color32(17,111,202,255), new Color32(52,147,238,255), new Color32(119,188,255,255), new Color32(2,77,150,255) },
        {/*GREEN Columns*/    new Color32(15,153,70,255),  new Color32(35,215,107,255), new Color32(94,252,157,255),  new Color32(2,111,45,255) }
    };

    /// <summary>
    /// Colors currently in play. Start and updateVariables fill it with shade 2 of each hue, and
    /// updateColorArray overwrites it from slot 0 upward.
    /// </summary>
    public Color32[] currentArrayOfColor =  {   new Color32(0,0,0,255),
                                                new Color32(0,0,0,255),
                                                new Color32(0,0,0,255),
                                                new Color32(0,0,0,255)
                                            };
    public enum CORRECTWALL{
        LEFT,RIGHT,TOP,BOTTOM
    };


    public enum GAMESTATE
    {
        OPENINGSCENE, INITIALIZE, PLAY, LEVELUP, SWIPED, WRONGMOVE, REVERT , DIE , GAMEOVERSCENE, COLLISION
    }

    wallScript wall;
    blobScript blob;
    int INIT_SHRINK,BEGIN_COLOR_UPDATE_AT,BEGIN_SHADE_UPDATE_AT,TOTAL_COLORS,
                AT_LEVEL, SHRINK_RATE, UNLOCK_EVERY, LOCK_LAYER, DIAMOND_SPIN_AT;
    float UNLOCK_LAYER_CONST, UNLOCK_LAYER_MUL;

    /// <summary>
    /// Grid cursor for updateColorArray. It is static, so Awake resets it rather than letting it
    /// carry over.
    /// </summary>
    static int rowPointer = 0, colPointer = 0;
    int rowCount, colCount;

    public TextAsset levelFile;

    
    static GAMESTATE state;
    public CORRECTWALL correctWall;
    bool isCorrectWallSet;

    List<Color32> colorArray;
    byte RED_COMPONENT, GREEN_COMPONENT, BLUE_COMPONENT;


    /// <summary>
    /// Up to 8 rows of [level, shrink value] from SHRINK_VARIANT, read by row index through the
    /// getters.
    /// </summary>
    int[,] shrinkVariant = new int[8,2];
    /// <summary>
    /// Up to 10 rows of [constant, multiplier] from LEVEL_DIFFICULTY.
    /// </summary>
    float[,] levelDifficult = new float[10,2];
    
    /// <summary>
    /// Set after a game-over reset so Update runs updateVariables only once per game over; cleared
    /// again when INITIALIZE moves to PLAY.
    /// </summary>
    bool UpdateVariablesForRetry;

    //position holder
    Vector2 tempPos;

    void Awake()
    {
        wall = GameObject.Find("Wall").GetComponent<wallScript>();
        blob = GameObject.Find("BLOB").GetComponent<blobScript>();
        
        int launchCount = PlayerPrefs.GetInt("launchCount");
        int shownOnOff = PlayerPrefs.GetInt("ModePopUpShown");

        
        // A launchCount of 0 means no stored count yet, so lives and sound get first-launch
        // defaults; the count is incremented and saved on every Awake.
        if (launchCount == 0)
        {
            PlayerPrefs.SetInt("LIVES", CONSTANTS._INITIALDIAMONDS);
            PlayerPrefs.SetInt("soundEnabled", 1);
            musicManager.instance.unmute();
        }

        // This class never sets ModePopUpShown, so this runs on every Awake while the stored value
        // stays 0.
        if (shownOnOff == 0)
        {
            musicManager.instance.mute();
            GameObject gameObj = (GameObject)Instantiate(Resources.Load("ThroneUpdateCanvas"));
            if(gameObj == null)
            {
                Debug.LogError("gameobj NULL");
            }
        }

        PlayerPrefs.SetInt("launchCount", (launchCount + 1));
        PlayerPrefs.Save();
        state = GAMESTATE.OPENINGSCENE;

        fetchFromXML();
        rowPointer = colPointer = 0;
    }

	void Start () {
	
        // Uses shade column 2 of every hue, as already loaded from the XML in Awake.
        for (int i = 0; i <= 3; i++)
        {
            currentArrayOfColor[i] = allColorArray[i, 2];
        }
        wall.initWalls();
        isCorrectWallSet = false;
        tempPos = Vector2.zero;
    }
	
	// Update is called once per frame
	void Update () {


        if (isState(GAMESTATE.OPENINGSCENE))
        {
            isCorrectWallSet = false;
        }
        // Play begins only after the blob has scaled up and the walls are back in place, and the
        // correct wall is set before the state changes.
        if (isState(GAMESTATE.INITIALIZE) && blob.isBlobScaledUp() && wall.isWallRevertedBack())
        {
            setCurrentCorrectWall();
            UpdateVariablesForRetry = false;
            state = GAMESTATE.PLAY;
        }

        if (isState(GAMESTATE.PLAY) && !isCorrectWallSet)
        {
            setCurrentCorrectWall();
        }
        if(isState(GAMESTATE.GAMEOVERSCENE) && !UpdateVariablesForRetry)
        {
            updateVariables();
        }
    }

    // SET the currect wall always
    void setCurrentCorrectWall()
    {
        // Finds the wall whose material color equals the blob's and maps its position to a side:
        // +_RADIUS on x is RIGHT, +_RADIUS on y is TOP, and the negatives are LEFT and BOTTOM.
        // Positions must match exactly, and if several walls match, the last one in wallArray
        // wins. If none matches, correctWall keeps its old value, but the flag is still set.
        for (int i = 0; i < 4; i++)
        {
            GameObject tempObj = wall.wallArray[i];
            if (blob.getColor() == tempObj.GetComponent<Renderer>().material.color)
            {
                tempPos = tempObj.transform.position;
                if (tempPos.x == CONSTANTS._RADIUS)
                {
                    changeCorrectColorWall(CORRECTWALL.RIGHT);
                }if(tempPos.y == CONSTANTS._RADIUS){
                    changeCorrectColorWall(CORRECTWALL.TOP);
                }
                if (tempPos.x == -CONSTANTS._RADIUS)
                {
                    changeCorrectColorWall(CORRECTWALL.LEFT);
                }
                if (tempPos.y == -CONSTANTS._RADIUS)
                {
                    changeCorrectColorWall(CORRECTWALL.BOTTOM);
                }
            }
        }
        isCorrectWallSet = true;
    }

    void changeCorrectColorWall(CORRECTWALL colorTo )
    {
        if (correctWall.Equals(colorTo))
        {
            return;
        }
        correctWall = colorTo;
    }

    void fetchFromXML()
    {
        colorArray = new List<Color32>();

        // With no resolver, LoadXml does not fetch external DTDs or entities that the file
        // references.
        xmldoc.XmlResolver = null;
        xmldoc.LoadXml(levelFile.text);

        // Each setting is read from the first element with that tag anywhere in the document; a
        // missing tag makes nodeList[0] null, so reading InnerText throws.
        XmlNodeList nodeList = xmldoc.GetElementsByTagName("INIT_SHRINK");
        INIT_SHRINK = int.Parse(nodeList[0].InnerText);

        nodeList = xmldoc.GetElementsByTagName("BEGIN_COL_UPD_AT");
        BEGIN_COLOR_UPDATE_AT = int.Parse(nodeList[0].InnerText);
        nodeList = xmldoc.GetElementsByTagName("SHADE_UPD_EVERY");
        BEGIN_SHADE_UPDATE_AT = int.Parse(nodeList[0].InnerText);
        nodeList = xmldoc.GetElementsByTagName("COLORS");
        XmlNodeList listNodes = nodeList.Item(0).ChildNodes;
        TOTAL_COLORS = listNodes.Count;
        // COLORS has one child per hue, each with one child per shade whose first three children
        // are red, green and blue bytes (0–255). The color is stored when blue is read, and any
        // further children are ignored.
        for (int row = 0; row < listNodes.Count; row++)
        {
            
            XmlNodeList rowNode = listNodes.Item(row).ChildNodes;

            for (int col = 0; col < rowNode.Count; col++)
            {
                XmlNodeList RGBnode = rowNode.Item(col).ChildNodes;
                for (int comp = 0; comp < RGBnode.Count; comp++)
                {
                    if (comp == 0)
                        RED_COMPONENT = byte.Parse(RGBnode[comp].InnerText);
                    if (comp == 1)
                        GREEN_COMPONENT = byte.Parse(RGBnode[comp].InnerText);
                    if (comp == 2)
                    {
                        BLUE_COMPONENT = byte.Parse(RGBnode[comp].InnerText);
                    
                        allColorArray[row, col] = new Color32(RED_COMPONENT, GREEN_COMPONENT, BLUE_COMPONENT, 255);
                        
                    }
                }

            }
        }

        //GET ALL SHRINK LEVELS HASH
        nodeList = xmldoc.GetElementsByTagName("SHRINK_VARIANT");
        XmlNodeList shrinkList = nodeList.Item(0).ChildNodes;
        for(int shrinkLCount = 0 ; shrinkLCount < shrinkList.Count ; shrinkLCount++)
        {
            XmlNodeList shrinkNode = shrinkList.Item(shrinkLCount).ChildNodes;
            for (int comp = 0; comp < shrinkNode.Count; comp++)
            {
                if (comp == 0)
                    AT_LEVEL = int.Parse(shrinkNode[comp].InnerText);
                if (comp == 1)
                    SHRINK_RATE = int.Parse(shrinkNode[comp].InnerText);
                    
                    // This runs for every component, not just comp 1, so row i becomes [AT_LEVEL,
                    // SHRINK_RATE], and the scalar fields end up holding the last row's pair.
                    shrinkVariant[shrinkLCount,comp] = int.Parse(shrinkNode[comp].InnerText);
                
                
            }
        }

        nodeList = xmldoc.GetElementsByTagName("LEVEL_DIFFICULTY");
        XmlNodeList levelDifficultList = nodeList.Item(0).ChildNodes;
        for(int levelDifficultCount = 0 ; levelDifficultCount < levelDifficultList.Count ; levelDifficultCount++)
        {
            XmlNodeList levelDifficultNode = levelDifficultList.Item(levelDifficultCount).ChildNodes;
            for(int comp = 0 ; comp < levelDifficultNode.Count; comp++)
            {
                if (comp == 0)
                    UNLOCK_LAYER_CONST = float.Parse(levelDifficultNode[comp].InnerText, System.Globalization.CultureInfo.InvariantCulture);
                if (comp == 1)
                    UNLOCK_LAYER_MUL = float.Parse(levelDifficultNode[comp].InnerText, System.Globalization.CultureInfo.InvariantCulture);

                // Invariant culture makes "0.5" parse the same way on devices whose locale uses a
                // decimal comma.
                levelDifficult[levelDifficultCount, comp] = float.Parse(levelDifficultNode[comp].InnerText, System.Globalization.CultureInfo.InvariantCulture);
            }
        }
        nodeList = xmldoc.GetElementsByTagName("UNLOCK_LAYER_EVERY");
        UNLOCK_EVERY = int.Parse(nodeList[0].InnerText);
        nodeList = xmldoc.GetElementsByTagName("LOCK_LAYER_AT");
        LOCK_LAYER = int.Parse(nodeList[0].InnerText);
        nodeList = xmldoc.GetElementsByTagName("DIAMOND_EARN_SPIN");
        DIAMOND_SPIN_AT = int.Parse(nodeList[0].InnerText);
    }

    public void updateColorArray()
    {
        // Advances the cursor: after four shades of a hue it moves to shade 0 of the next hue, and
        // after the last hue it wraps to row 0.
        if (rowPointer == 4 && colPointer == 4)
        {
            rowPointer = 0; colPointer = 0;
        }
        else if(colPointer == 4)
        {
            rowPointer++;
            colPointer = 0;
        }
        if (rowPointer == 4)
        {
            rowPointer = 0;
        }

        // The outer loop runs once, for rowPointer, and copies shades 0..colPointer of that hue
        // into slots 0..colPointer; later slots keep older colors. Starting from (0,0), the first
        // call sets slot 0, the fourth fills all four slots with hue 0, and the fifth sets slot 0
        // to [1,0].
        rowCount = rowPointer;
        while (rowCount <= rowPointer)
        {
            colCount = 0;
            while (colCount <= colPointer)
            {
                currentArrayOfColor[colCount] = allColorArray[rowCount, colCount];
                colCount++;
            }
            rowCount++;
        }
        colPointer++;
        wall.refreshWallColors();
        blob.assignNewColor();
    }

    void updateVariables()
    {
        // Returns the cursor, palette and walls to the start-of-game setup so a retry begins as a
        // fresh run.
        rowPointer = colPointer = 0;

        for (int i = 0; i <= 3; i++)
        {
            currentArrayOfColor[i] = allColorArray[i, 2];
        }
        wall.resetWallColor();
        isCorrectWallSet = false;
        UpdateVariablesForRetry = true;
    }

    /// <summary>
    /// Restores INIT_SHRINK from the already-loaded document, undoing any setINIT_SHRINK.
    /// </summary>
    public void resetINIT_SHRINK() {
        XmlNodeList nodeList = xmldoc.GetElementsByTagName("INIT_SHRINK");
        INIT_SHRINK = int.Parse(nodeList[0].InnerText);
    }

    public GAMESTATE getState(){
        return state;
    }
    public bool getIsCorectWallSet()
    {
        return isCorrectWallSet;
    }
    public CORRECTWALL getCorrectWall()
    {
        return correctWall;
    }

    public bool isState(GAMESTATE gstate)
    {
        if (state == gstate)
            return true;
        return false;
    }
    public int getINIT_SHRINK()
    {
        return INIT_SHRINK;
    }
    /// <summary>
    /// row indexes the LEVEL_DIFFICULTY entries (0–9), while the shrink getters below take 0–7.
    /// </summary>
    public float getUnlockLayerConstant(int row)
    {
        return levelDifficult[row, 0];
    }
    public float getUnlockLayerMultiplier(int row)
    {
        return levelDifficult[row, 1];
    }
    public int getShrinkAtLevel(int row)
    {
        return shrinkVariant[row, 0];
    }
    public int getShrinkScaleValue(int row)
    {
        return shrinkVariant[row, 1];
    }
    public int getBEGIN_COLOR_UPDATE_AT()
    {
        return BEGIN_COLOR_UPDATE_AT;
    }
    public int getBEGIN_SHADE_UPDATE_AT()
    {
        return BEGIN_SHADE_UPDATE_AT;
    }
    public int getDIAMOND_SPIN_AT()
    {
        return DIAMOND_SPIN_AT;
    }
    public int getUNLOCK_EVERY()
    {
        return UNLOCK_EVERY;
    }
    public int getLOCK_LAYER()
    {
        return LOCK_LAYER;
    }
    public void setIsCorrectWallSet(bool flag)
    {
        isCorrectWallSet = flag;
    }
    public void setINIT_SHRINK(int value)
    {
        INIT_SHRINK = value;
    }
    public void changeStateToINITIALIZE()
    {
        state = GAMESTATE.INITIALIZE;
    }

    public void changeStateToPLAY()
    {
        state = GAMESTATE.PLAY;
    }
    public void changeStateToLEVELUP()
    {
        state = GAMESTATE.LEVELUP;
    }

    public void changeStateToSWIPED()
    {
        state = GAMESTATE.SWIPED;
    }

    public void changeStateToWRONGMOVE()
    {
        state = GAMESTATE.WRONGMOVE;
    }

    public void changeStateToREVERT()
    {
        state = GAMESTATE.REVERT;
    }
    public void changeStateToDIE()
    {
        state = GAMESTATE.DIE;
    }
    public void changeStateToGAMEOVERSCENE()
    {
        state = GAMESTATE.GAMEOVERSCENE;
    }
    public void changeStateToCOLLISION()
    {
        state = GAMESTATE.COLLISION;
    }
}

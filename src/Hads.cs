using UnityEngine;
using UnityEngine.UI;  
using System.Collections;
using System.Collections.Generic;

// This class do not need to modify, but some settings to get it start as ad link f.ex.
public class Hads : MonoBehaviour
{
    // Next scene
    public string nextSceneName;

    // if this apps package name match last chars of this.
    public string bundleIdentifierLastStr;

    public int actualItemIdx;

    // to disable for live
    public GameObject firstCompanyURLText;

    // own company url text goes here
    public string ux;

    // if not empty, this is call path for external link images some else is using Resource folder /Images/
    public string imgPath;

    // use to link and open in browser
    private string urlText;

    // how many items are downloading
    private int dItems;

    [HideInInspector]
    public Texture2D[] texs;

    public GameObject[] radioButtons;

    // game names like com.test.application.jpg
    public string[] imgNms;

    // Image background for play button RGB or HEX (or transparent if empty)
    public string[] rgbCols;

    // new feature to use URL images, [1..8] - = "" if not use
    public string[] aImgURLPath;

    // plays of pressing banner
    public string[] uLinks;

    // hide / Show playbutton, [0] = "" else
    public string[] pbSetActive;

    // if not empty, no text in playbutton
    public string[] pbTextSetActive;

    // if not empty, no animation in play button
    public string[] pbTextAnim;

    // text show in Playbutton
    public string[] pbTexts;

    // [0..n] padding left and right in px
    public int[] pbPadding;

    // if not empty, no outline in play button
    public string[] pbOutline;

    // hex color 000000 black is default
    public string[] pbTextColor;

    // referenced GameObject in scene (selected big image)
    public GameObject qTex;

    // Datas
    // if more items as 1 image, show Radio Buttons
    public GameObject radioButtonParentObj;

    public Sprite radioBtnChecked;
    public Sprite radioBtnUnchecked;

    // Angle Buttons

    public GameObject buttonLeftObj;

    public GameObject buttonRightObj;

    public GameObject buttonPlayObj;

    public GameObject buttonPlayTextObj;

    public Text buttonPlayText;

    public GameObject buttonCloseObj;

    // Canvas
    public GameObject canvasObj;

    public GameObject canvasWorldObj;

    private int maxAds = 5;
    private bool showRadioButtons = true;

    // Go to the next scene if loading takes too long
    private bool nextSceneIfProblem = true;

    #region Ad list
    // get once at text url
    void Start()
    {      
        // On the very first launch the screen is skipped; the key is set and saved before the
        // scene change so every later launch shows the ads.
        if (!CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.HasKey("FirstStart"))
        {
            CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("FirstStart", 1);
            CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.Save();
            
            // Go to the nextScene for this install instance
            Application.LoadLevel(nextSceneName);
        }
        else
        {
            // show hads after reading url
            StartCoroutine(LoadAds());
            
            // start next scene if loading takes too long
            Invoke("NextSceneIfSomeProblem", 3.0f);
        }
    }

    /// <summary>
    /// Each downloaded row is one game with comma separated fields; rows sharing field 0 form a
    /// group. Fields 1 and 2 are read from the group's first row only, field 3 is the package
    /// match, and fields 4 to 14 fill the item's slot.
    /// </summary>
    private IEnumerator LoadAds()
    {
        // get the url texts
        WWW urlsTxtObj = new WWW(ux);
        // Waits until the download has finished or failed.
        yield return urlsTxtObj;

        // if www error it does hould check anything
        if (!string.IsNullOrEmpty(urlsTxtObj.error))
        {
            // Go to the nextScene for this install instance
            if (nextSceneName != string.Empty)
            {
                // A zero delay Invoke runs NextScene from the MonoBehaviour's own update loop
                // rather than inside this coroutine.
                Invoke("NextScene", 0.0f);
            }
            yield return null;
            yield break;
        }
        urlText = urlsTxtObj.text.Trim();

        // if the file empty, pass on to the next scene
        if (urlText == string.Empty)
        {
            Invoke("NextScene", 0.0f);
            yield break;
        }

        // show the company meant text for INTERNAL reasons
        firstCompanyURLText.SetActive(true);

        // split each row; a row with fewer than four fields, a blank one too, is no game
        List<string> rows = new List<string>(urlText.Split("\n"[0]));
        rows.RemoveAll(row => row.Split(',').Length < 4);
        if (rows.Count == 0)
        {
            Invoke("NextScene", 0.0f);
            yield break;
        }

        // select one of rows
        int rowIndex = Random.Range(0, rows.Count);

        // from it selct the by name to the game list
        string selected = rows[rowIndex].Split(',')[0];

        // build list with games
        List<string> list = new List<string>();

        for (int i = 0; i < rows.Count; i++)
        {
            if (selected == rows[i].Split(',')[0])
            {
                // Here no added the R so Win as linux and mac use this as that file!
                list.Add(rows[i].Replace("\r", string.Empty));
            }
        }

        // if set in the first line, hide radio buttons
        if (list[0].Split(',')[2] != string.Empty)
        {
            showRadioButtons = false;
        }

        // Randomize games order? [0] is setting for first line
        bool randomOnePackage = false;
        if (list[0].Split(',')[1] != string.Empty)
        {
            randomOnePackage = true;
        }

        // remove this app from the list
        if (bundleIdentifierLastStr != string.Empty)
        {
            for (int i = 0; i < list.Count; i++)
            {
                // The comparison ignores case; --i keeps the row that shifts into slot i from
                // being skipped.
                if (list[i].Split(',')[3].ToLower() == bundleIdentifierLastStr.ToLower())
                {
                    list.RemoveAt(i);
                    --i;
                }
            }
        }

        // if no games left, pass on to the next scene
        if (list.Count == 0)
        {
            Invoke("NextScene", 0.0f);
            yield break;
        }


        // randomize list
        if (randomOnePackage)
        {
            // Random.Range(int, int) excludes its upper bound, so slot i swaps with a random slot
            // from i to the end, giving every order the same chance.
            for (int i = 0; i < list.Count; i++)
            {
                // fast way
                string temp = list[i];
                int randomIndex = Random.Range(i, list.Count);

                // fast way temp
                list[i] = list[randomIndex];
                list[randomIndex] = temp;
            }
        }

        // for only restricion
        if (list.Count > maxAds)
        {
            // use x items from arrays
            dItems = maxAds;
        }
        else
        {
            // dItems are size of array.
            dItems = list.Count;
        }

        // Each Inspector array needs at least min(list.Count, maxAds) entries. An empty field
        // keeps the value already in that slot, and field 14 must be a whole number or int.Parse
        // throws.
        for (int i = 0; i < list.Count; i++)
        {
            string[] splits = list[i].Trim().Split(',');
            int lc = splits.Length;

            // ImgURLPath
            if (lc > 4 && splits[4] != string.Empty)
            {
                aImgURLPath[i] = splits[4];
            }
            // ImageName
            if (lc > 5 && splits[5] != string.Empty)
            {
                imgNms[i] = splits[5];
            }
            // actually URL custom
            if (lc > 6 && splits[6] != string.Empty)
            {
                uLinks[i] = splits[6];
            }
            // EMPTY or X PlayButton visible
            if (lc > 7 && splits[7] != string.Empty)
            {
                pbSetActive[i] = splits[7];
            }
            // RGB or HEX color PlayButton
            if (lc > 8 && splits[8] != string.Empty)
            {
                rgbCols[i] = splits[8];
            }
            // if not empty no text on PlayButton
            if (lc > 9 && splits[9] != string.Empty)
            {
                pbTextSetActive[i] = splits[9];
            }
            // text in PlayButton
            if (lc > 10 && splits[10] != string.Empty)
            {
                pbTexts[i] = splits[10];
            }
            // color for playbutton text - hex, eq. 000000 == black
            if (lc > 11 && splits[11] != string.Empty)
            {
                pbTextColor[i] = splits[11];
            }
            // EMPTY or X animation
            if (lc > 12 && splits[12] != string.Empty)
            {
                pbTextAnim[i] = splits[12];
            }
            // EMPTY or X outline
            if (lc > 13 && splits[13] != string.Empty)
            {
                pbOutline[i] = splits[13];
            }
            // 0 to n, playbutton size in pixel
            if (lc > 14 && splits[14] != string.Empty)
            {
                pbPadding[i] = int.Parse(splits[14]);
            }

            // OVERLOAD STOP, set first your urlTxt wiht max 8 items and set next here the max, so you can use only some items.
            if (i + 1 >= maxAds)
            {
                break;
            }
        }


        // getting textures to array [1..maxAds]
        texs = new Texture2D[dItems];
        for (int i = 0; i < dItems; i++)
        {
            // Here we get the url of an image with www://
            if (aImgURLPath[i] != string.Empty)
            {
                WWW www = new WWW(aImgURLPath[i]);
                yield return www;

                if (!string.IsNullOrEmpty(www.error))
                {
                    continue;
                }
                texs[i] = www.texture;
            }
            else
            {
                // get image from local resource
                WWW www = new WWW(imgPath + imgNms[i]);
                yield return www;

                if (!string.IsNullOrEmpty(www.error))
                {
                    continue;
                }

                texs[i] = www.texture;
            }
        }

        // next scene timout to off
        nextSceneIfProblem = false;

        // setUpUI update
        UIFirstUpdate();

        yield return null;
    }
    #endregion

    #region Functions
    // After x seconds or ad is drawn to post scene
    private void NextScene()
    {
        HideObjects();

        if (nextSceneName != string.Empty)
        {
            Application.LoadLevel(nextSceneName);
        }
    }

    // fallback if loading takes too long
    private void NextSceneIfSomeProblem()
    {
        if (nextSceneIfProblem)
        {
            Invoke("NextScene", 0.0f);
        }
    }

    // To get left image in Resource
    public void ButtonLeft()
    {
        // Wraps from the first item to the last.
        if (actualItemIdx <= 0)
        {
            actualItemIdx = dItems - 1;
        }
        else if (actualItemIdx > 0)
        {
            --actualItemIdx;
        }

        // Swap Images
        qTex.GetComponent<Renderer>().material.mainTexture = texs[actualItemIdx];
        
        // update scene
        UpdatePlayButton();
        UpdateRadioButtons();
    }

    // To get right image in Resource
    public void ButtonRight()
    {
        // Passing the last item wraps back to 0.
        if (actualItemIdx < dItems)
        {
            ++actualItemIdx;
        }
        if (actualItemIdx >= dItems)
        {
            actualItemIdx = 0;
        }

        // Swap Images
        qTex.GetComponent<Renderer>().material.mainTexture = texs[actualItemIdx];
        
        // update scene
        UpdatePlayButton();
        UpdateRadioButtons();
    }

    // Radio Buttons board in upper right
    private void UpdateRadioButtons()
    {
        // after change of page, update radio buttons
        if (showRadioButtons)
        {
            // all others set as "unchecked"
            for (int i = 0; i < dItems; i++)
            {
                // radioButtons needs at least dItems entries.
                radioButtons[i].GetComponent<Image>().sprite = radioBtnUnchecked;
            }

            // selected is visible as "checked"
            radioButtons[actualItemIdx].GetComponent<Image>().sprite = radioBtnChecked;
        }
    }

    // update the play button for the selected item
    private void UpdatePlayButton()
    {
        // Visibilty
        if (pbSetActive[actualItemIdx] != string.Empty)
        {
            // Only the image alpha drops to 0; the button object stays active.
            Color a = buttonPlayObj.GetComponent<Image>().color;
            a.a = 0;
            buttonPlayObj.GetComponent<Image>().color = a;
        }
        else
        {
            Color a = buttonPlayObj.GetComponent<Image>().color;
            a.a = 1;
            buttonPlayObj.GetComponent<Image>().color = a;

            // RGB, or transparent if empty
            buttonPlayObj.GetComponent<Image>().color = rgbCols[actualItemIdx] != string.Empty ? HexToColor(rgbCols[actualItemIdx]) : Color.clear;
        }

        // Text
        if (pbTextSetActive[actualItemIdx] != string.Empty)
        {
            buttonPlayTextObj.SetActive(false);
        }
        else
        {
            buttonPlayTextObj.SetActive(true);
            buttonPlayText.text = pbTexts[actualItemIdx];

            // Padding
            buttonPlayObj.GetComponent<HorizontalLayoutGroup>().padding.left = pbPadding[actualItemIdx];
            buttonPlayObj.GetComponent<HorizontalLayoutGroup>().padding.right = pbPadding[actualItemIdx];

            // Text outline
            if (pbOutline[actualItemIdx] != string.Empty)
            {
                buttonPlayText.GetComponent<Outline>().enabled = false;
            }
            else
            {
                buttonPlayText.GetComponent<Outline>().enabled = true;
            }

            // pbTextColor needs six hex digits, like rgbCols.
            buttonPlayText.color = HexToColor(pbTextColor[actualItemIdx]);
        }

        // Animation
        if (pbTextAnim[actualItemIdx] != string.Empty)
        {
            buttonPlayObj.GetComponent<HadsBtnEffect>().enabled = false;
        }
        else
        {
            // to anim
            buttonPlayObj.GetComponent<HadsBtnEffect>().enabled = true;
        }
    }

    // After radiobuttons existing, setActive objects i need first the canvas and z position complety showing
    private void UIFirstUpdate()
    {
        // Swap Images
        qTex.GetComponent<Renderer>().material.mainTexture = texs[0];

        UpdatePlayButton();

        // After load of all elements set Active
        buttonPlayObj.SetActive(true);
        buttonCloseObj.SetActive(true);

        // if gt 1 item, use Radio Buttons
        if (dItems > 1)
        {
            if (showRadioButtons)
            {
                radioButtonParentObj.SetActive(true);

                // show a radio button for each item
                for (int i = 0; i < dItems; i++)
                {
                    radioButtons[i].SetActive(true);
                }
            }

            // Angle buttons, visible if dItems > 1
            buttonLeftObj.SetActive(true);
            buttonRightObj.SetActive(true);
        }

    }

    // Side Module
    Color HexToColor(string hex)
    {
        // Expects at least six hex digits with no '#', e.g. "FF8800" gives r 255, g 136, b 0.
        // Alpha is always 255, and a shorter string makes Substring throw.
        byte r = byte.Parse(hex.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
        byte g = byte.Parse(hex.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
        byte b = byte.Parse(hex.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);

        return new Color32(r, g, b, 255);
    }

    // ClosedButton
    public void ButtonClose()
    {
        Invoke("NextScene", 0.0f);
    }

    // open the link of the selected item
    public void ButtonOpenURL()
    {
        Application.OpenURL(uLinks[actualItemIdx]);
        // The URL opens first, then the screen hides and the next scene loads.
        Invoke("NextScene", 0.0f);
    }
    #endregion

    #region Engine funcs

    void Update()
    {
        // Androids Back Key on Hads
        if (Application.platform == RuntimePlatform.Android && Input.GetKey(KeyCode.Escape))
        {
            Application.Quit();
            return;
        }
    }
    
    private void OnGUI()
    {
        // after game on/off some cases window changes, to prevent:
        if (Screen.width > Screen.height)
        {
            // hads are only portrait pics
            return;
        }

        // An orthographic camera sees 2 * orthographicSize world units vertically, e.g. size 5 on
        // 1080x1920 gives height 10 and width 5.625, so a quad one unit wide fills the screen
        // width.
        float height = Camera.main.orthographicSize * 2;
        float width = (height * Screen.width) / Screen.height;

        // fit the image to the screen width
        qTex.transform.localScale = new Vector3(width, qTex.transform.localScale.y, qTex.transform.localScale.z);
    }

    /// <summary>
    /// Called before every scene load so the banner and canvases are gone at once.
    /// </summary>
    private void HideObjects()
    {
        // with Close is done
        firstCompanyURLText.SetActive(false);

        qTex.SetActive(false);
        canvasObj.SetActive(false);
        canvasWorldObj.SetActive(false);
    }

    #endregion
}

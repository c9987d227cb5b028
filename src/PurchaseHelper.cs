/*
 * Drives the in-game store UI and stores purchases in ObscuredPrefs. Button handlers hide the ad
 * banner and pass buy requests to Purchaser.Instance. When the store reports a result, Purchaser
 * calls back through the static instance, which saves the entitlement, updates the objects on
 * screen and spawns a result panel from a coroutine. The skip-level count is kept under pSL: Awake
 * reads it, purchases raise it and ButtonSkipLevel spends it. Spawned panels get this GameObject
 * as their back-parent, so they can broadcast PurchaseListClose and PrefabPanelClosed back here.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.UI;

public class PurchaseHelper : MonoBehaviour
{
    /// <summary>
    /// Each Awake sets this with no check, so the helper that woke most recently is the one that
    /// receives Purchaser's callbacks.
    /// </summary>
    public static PurchaseHelper instance = null;

    public string sceneName;

    public GameManager gameManager;

    public GameObject instantiatedCanvasObjects;
    public GameObject prefabUIPurchaseList;
    public GameObject prefabPurchaseSuccessful;
    public GameObject prefabPurchaseFailed;
    public GameObject skipLevelObj;

    /// <summary>
    /// Awake fills in the pack name and its max index. ButtonSkipLevel writes the pack record back
    /// with that index plus one.
    /// </summary>
    private ObscuredString alvlPackName;
    private ObscuredInt alvlPackMaxIdx;
    private ObscuredBool skipLevelActive = false;

    public GameObject skipButtonTouchBlockerObj;
    public Sprite skipLevelZeroSpr;
    public Sprite skipLevelRemainingSpr;
    public Outline outlineNextStepImg;
    public Color outlineNextStepZeroCol;
    public Color outlineNextStepRemainingCol;

    public Image skipLevelRemainingObjImg;
    /// <summary>
    /// Holds the size of the pending skip purchase. ProductPurchasedSkipLevel adds it to pSL.
    /// </summary>
    private ObscuredInt addSkipLevel = 0;
    public Text skipLevelRemainingText;

    public ObscuredBool purchaseListOpened = false;

    public GameObject[] noAdsObjs;
    public GameObject unlockLevelPack4Obj;
    public GameObject levelPack4TimersObj;

    void Awake()
    {
        instance = this;

        // One-time grant: while otpSL is missing, pSL is set to 2 and otpSL is written. On later
        // loads the stored count is left alone.
        if (!ObscuredPrefs.HasKey("otpSL"))
        {
            ObscuredPrefs.SetInt("pSL", 2);
            ObscuredPrefs.SetInt("otpSL", 1);
        }

        //local variables
        if (skipLevelObj != null)
        {
            // nl is split on '|' into pack name and index, e.g. "A|5" gives A and 5. The pack's
            // own record gives the max index from its second field. A value with no '|' or a
            // non-numeric second field throws here.
            string tmpNextLvl = ObscuredPrefs.GetString("nl");
            alvlPackName = tmpNextLvl.Split('|')[0];
            ObscuredInt alvlPackIdx = int.Parse(tmpNextLvl.Split('|')[1]);
            string tmpPack = ObscuredPrefs.GetString(alvlPackName);
            alvlPackMaxIdx = int.Parse(tmpPack.Split('|')[1]);

            //skip level
            if (alvlPackIdx == alvlPackMaxIdx)
            {
                // The skip button shows only on the pack's highest recorded level. With no skips
                // left it gets the zero sprite and outline colour; otherwise it shows the count.
                skipLevelActive = true;
                ObscuredInt skipLevelRemaining1 = ObscuredPrefs.GetInt("pSL", 0);
                if (skipLevelRemaining1 == 0)
                {
                    skipLevelRemainingObjImg.sprite = skipLevelZeroSpr;
                    outlineNextStepImg.effectColor = outlineNextStepZeroCol;

                }
                else
                {
                    skipLevelRemainingText.text = "" + skipLevelRemaining1;
                }
            }
            else
            {
                skipLevelObj.SetActive(false);
            }
        }

        //no ads
        if (noAdsObjs.Length > 0 && ObscuredPrefs.GetInt("pNA", 0) != 0)
        {
            HideNoAdsObjs();
        }

        //unlock level pack 4
        if (unlockLevelPack4Obj != null && ObscuredPrefs.GetInt("pULP4", 0) != 0)
        {
            HideUnlockLevelPack4Obj();
        }
    }

    /// <summary>
    /// The list is flagged open before it is spawned, so PrefabPanelClosed keeps the banner hidden.
    /// The spawned list reports back through backParentPurchaseHelperObject.
    /// </summary>
    public void ButtonOpenPurchaseList()
    {
        print("ButtonOpenPurchaseList");
        purchaseListOpened = true;
        ClickSound();
        AdManager.Instance.bannerView.Hide();
        GameObject tmpPanelUIPurchaseList = Instantiate(prefabUIPurchaseList, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
        tmpPanelUIPurchaseList.GetComponent<PurchaseList>().backParentPurchaseHelperObject = gameObject;
        tmpPanelUIPurchaseList.transform.SetParent(instantiatedCanvasObjects.transform, false);
    }

    public void ButtonBuyNoAds()
    {
        ClickSound();
        AdManager.Instance.bannerView.Hide();
        Purchaser.Instance.Buy_V_1_0_No_Ads();
    }

    /// <summary>
    /// Called from Purchaser.ProcessPurchase. It stores pNA, turns ads off through AdManager, hides
    /// the no-ads buttons and then shows the success panel.
    /// </summary>
    public void ProductPurchasedNoAds()
    {
        print("ProductPurchasedNoAds");

        ObscuredPrefs.SetInt("pNA", 1);

        AdManager.Instance.Na();

        HideNoAdsObjs();

        StartCoroutine(ProductPurchaseSuccessful());
    }

    private void HideNoAdsObjs()
    {
        if (noAdsObjs.Length > 0)
        {
            for (int i = 0; i < noAdsObjs.Length; i++)
            {
                noAdsObjs[i].SetActive(false);
            }
        }
    }

    public void ButtonBuyUnlockLevelPack4()
    {
        ClickSound();
        AdManager.Instance.bannerView.Hide();
        Purchaser.Instance.Buy_V_1_0_Unlock_Level_Pack_4();
    }

    public void ProductPurchasedUnlockLP4()
    {
        print("ProductPurchasedUnlockLP4");

        ObscuredPrefs.SetInt("pULP4", 1);

        HideUnlockLevelPack4Obj();

        StartCoroutine(ProductPurchaseSuccessful());
    }

    private void HideUnlockLevelPack4Obj()
    {
        if (unlockLevelPack4Obj != null)
        {
            unlockLevelPack4Obj.SetActive(false);
            levelPack4TimersObj.SetActive(false);
        }
    }

    public void BuySkipLevel(int buyAddSkipLevel)
    {
        addSkipLevel = buyAddSkipLevel;

        AdManager.Instance.bannerView.Hide();
        Purchaser.Instance.Buy_V_1_0_Skip_Level(buyAddSkipLevel);
    }

    public void ProductPurchasedSkipLevel()
    {
        print("ProductPurchasedSkipLevel");
        // Adds the amount from the last BuySkipLevel call, e.g. 2 skips left plus a pack of 10
        // stores 12.
        ObscuredPrefs.SetInt("pSL", ObscuredPrefs.GetInt("pSL", 0) + addSkipLevel);

        if (skipLevelObj != null)
        {
            skipLevelRemainingObjImg.sprite = skipLevelRemainingSpr;
            outlineNextStepImg.effectColor = outlineNextStepRemainingCol;
            skipLevelRemainingText.text = "" + ObscuredPrefs.GetInt("pSL", 0);
        }

        StartCoroutine(ProductPurchaseSuccessful());
    }

    public void ButtonSkipLevel()
    {
        print("ButtonSkipLevel");

        if (skipLevelActive)
        {
            ObscuredInt skipLevelRemaining = ObscuredPrefs.GetInt("pSL", 0);
            ObscuredBool skipLvl1Br = false;

            // With 1 skip left, pSL drops to 0, the zero look is applied and the level is skipped.
            // With 0 left nothing is spent and the purchase list opens instead.
            if (skipLevelRemaining > 0)
            {
                ClickSound();
                ObscuredPrefs.SetInt("pSL", ObscuredPrefs.GetInt("pSL", 0) - 1);
                skipLevelRemaining--;
                skipLevelRemainingText.text = "" + skipLevelRemaining;
                skipLvl1Br = true;
            }

            if (skipLevelRemaining == 0)
            {
                skipLevelRemainingObjImg.sprite = skipLevelZeroSpr;
                outlineNextStepImg.effectColor = outlineNextStepZeroCol;
                skipLevelRemainingText.text = "" + skipLevelRemaining;

                if (!skipLvl1Br)
                {
                    ButtonOpenPurchaseList();
                }
            }

            if (skipLvl1Br)
            {
                skipButtonTouchBlockerObj.SetActive(true);

                // Writes the pack record as name|max+1, e.g. A at max 5 becomes A|6. It also adds
                // one to plvs, which RPB reads as the number of passed levels.
                ObscuredPrefs.SetString(alvlPackName, alvlPackName + "|" + (alvlPackMaxIdx + 1));
                ObscuredInt alvlPack = ObscuredPrefs.GetInt("plvs", 0);
                alvlPack++;
                ObscuredPrefs.SetInt("plvs", alvlPack);
                gameManager.ButtonLevelSelect();
            }
        }
    }

    /// <summary>
    /// Waits 0.1 s of unscaled time, so the wait still passes when timeScale is 0. It then spawns
    /// the success panel under the canvas and plays pS if a SoundManager exists.
    /// </summary>
    private IEnumerator ProductPurchaseSuccessful()
    {
        yield return new WaitForSecondsRealtime(0.1f);
        GameObject tmpPanelUIPurchaseSuccessful = Instantiate(prefabPurchaseSuccessful, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
        tmpPanelUIPurchaseSuccessful.GetComponent<PrefabCloseHelper>().backParentObject = gameObject;
        tmpPanelUIPurchaseSuccessful.transform.SetParent(instantiatedCanvasObjects.transform, false);
        if (SoundManager.instance != null)
        {
            SoundManager.instance.Play("pS");
        }

        yield return null;
    }

    /// <summary>
    /// Purchaser starts this on its own MonoBehaviour from OnPurchaseFailed. It takes the same
    /// steps as the success panel, using the failed prefab and the pF sound.
    /// </summary>
    public IEnumerator ProductPurchaseFailed()
    {
        yield return new WaitForSecondsRealtime(0.1f);
        GameObject tmpPanelUIPurchaseFailed = Instantiate(prefabPurchaseFailed, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
        tmpPanelUIPurchaseFailed.GetComponent<PrefabCloseHelper>().backParentObject = gameObject;
        tmpPanelUIPurchaseFailed.transform.SetParent(instantiatedCanvasObjects.transform, false);
        if (SoundManager.instance != null)
        {
            SoundManager.instance.Play("pF");
        }

        yield return null;
    }

    private void ClickSound()
    {
        if (SoundManager.instance != null)
        {
            SoundManager.instance.Play("click");
        }
    }

    public void PrefabPanelClosed()
    {
        if (sceneName.ToLower() == "play" && !purchaseListOpened)
        {
            AdManager.Instance.ShowBanner();
        }
    }

    /// <summary>
    /// PurchaseList broadcasts this before PrefabPanelClosed, so the banner check sees the list as
    /// already closed.
    /// </summary>
    public void PurchaseListClose()
    {
        purchaseListOpened = false;
    }




}

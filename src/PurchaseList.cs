/*
 * A purchase-list panel that shows skip-level prices from Purchaser. It passes buy and close
 * actions to the PurchaseHelper object that spawned it, using BroadcastMessage. If the store is
 * not ready at Awake, a coroutine retries filling the prices once per second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class PurchaseList : MonoBehaviour
{
    public GameObject backParentPurchaseHelperObject;

    public GameObject purchaseOption1Obj;
    public GameObject purchaseOption2Obj;

    public Text skipLevelAdd4BtnTxt, skipLevelAdd10BtnTxt, skipLevelAdd30BtnTxt;

    /// <summary>
    /// Set once all three price labels are filled, which ends the retry loop.
    /// </summary>
    bool updatedPrices = false;

    void Awake()
    {
        UpdatePrices();
        if (!Purchaser.Instance.onInitialized)
        {
            StartCoroutine(UpdatePricesIfPurchaserNotInitialized());
        }
    }

    public void ButtonClosePurchaseList()
    {
        ClickSound();
        if (backParentPurchaseHelperObject != null)
        {
            // PurchaseListClose has to go first, so that PrefabPanelClosed sees the list as closed
            // and can bring the banner back.
            backParentPurchaseHelperObject.BroadcastMessage("PurchaseListClose", false);
            backParentPurchaseHelperObject.BroadcastMessage("PrefabPanelClosed", false);
        }

        StartCoroutine(InvokeEnumeratorDestroy());
    }

    public void ButtonBuySkipLevelAdd(int tmpAddSkipLevel)
    {
        ClickSound();
        StartCoroutine(InvokeEnumeratorBuySkipLevel(tmpAddSkipLevel));
    }

    /// <summary>
    /// Waits 0.1 s of unscaled time, then asks the helper to buy the given amount.
    /// </summary>
    private IEnumerator InvokeEnumeratorBuySkipLevel(int tmpAddSkipLevel)
    {
        yield return new WaitForSecondsRealtime(0.1f);
        backParentPurchaseHelperObject.BroadcastMessage("BuySkipLevel", tmpAddSkipLevel);
        yield return null;
    }

    public void UpdatePrices()
    {
        if (Purchaser.Instance.onInitialized)
        {
            skipLevelAdd4BtnTxt.text = Purchaser.Instance.GetSkipLevelAdd4Price();
            skipLevelAdd10BtnTxt.text = Purchaser.Instance.GetSkipLevelAdd10Price();
            skipLevelAdd30BtnTxt.text = Purchaser.Instance.GetSkipLevelAdd30Price();

            updatedPrices = true;
        }
    }

    /// <summary>
    /// Keeps polling every second while the store stays uninitialized, until the panel is
    /// destroyed.
    /// </summary>
    private IEnumerator UpdatePricesIfPurchaserNotInitialized()
    {
        while (!updatedPrices)
        {
            yield return new WaitForSecondsRealtime(1.0f);
            UpdatePrices();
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

    private IEnumerator InvokeEnumeratorDestroy()
    {
        yield return new WaitForSecondsRealtime(0.1f);
        Destroy(gameObject);
        yield return null;
    }
}

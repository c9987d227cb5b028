/*
 * Builds the skip-level purchase list and the two result panels as prefabs. The list root carries
 * a PurchaseList component. Each price button passes its pack size to ButtonBuySkipLevelAdd and
 * hands back an empty price text that one of the component's fields keeps. The two result panels
 * come from one builder that varies only the name and message and closes through
 * PrefabCloseHelper.
 */
using UnityEngine;
using UnityEngine.UI;

// The purchase prefabs: the list of skip-level packs with their store prices, and the successful and
// failed panels that close through PrefabCloseHelper.
public static partial class Prefabs
{
    public static GameObject PurchaseList()
    {
        GameObject root = Build.Image("PurchaseList", null, 0, 0, 900, 1200).gameObject;
        // global:: picks the component type, which the method PurchaseList hides here.
        var list = root.AddComponent<global::PurchaseList>();
        Build.Text("Title", root.transform, "Skip levels", 0, 520);
        list.purchaseOption1Obj = Build.Ui("PurchaseOption1", root.transform, 0, 200, 800, 400);
        // The +4 and +10 packs share the first option group; +30 stands alone in the second.
        list.skipLevelAdd4BtnTxt = PriceButton(list, list.purchaseOption1Obj.transform, 4, 100);
        list.skipLevelAdd10BtnTxt = PriceButton(list, list.purchaseOption1Obj.transform, 10, -100);
        list.purchaseOption2Obj = Build.Ui("PurchaseOption2", root.transform, 0, -250, 800, 300);
        list.skipLevelAdd30BtnTxt = PriceButton(list, list.purchaseOption2Obj.transform, 30, 0);
        Build.Button("ButtonClose", root.transform, 330, 520, list, "ButtonClosePurchaseList");
        return Build.Prefab(root);
    }

    public static GameObject PurchaseSuccessful() => ResultPanel("PurchaseSuccessful", "Thank you! Your purchase was successful.");

    public static GameObject PurchaseFailed() => ResultPanel("PurchaseFailed", "The purchase failed.");

    private static Text PriceButton(global::PurchaseList list, Transform parent, int add, float y)
    {
        // The pack size is passed as an int argument: add 10 gives ButtonSkipLevelAdd10 labelled
        // +10.
        Transform button = Build.Button("ButtonSkipLevelAdd" + add, parent, 0, y, list, "ButtonBuySkipLevelAdd", add).transform;
        Build.Text("Label", button, "+" + add, -150, 0);
        return Build.Text("Price", button, "", 150, 0);
    }

    private static GameObject ResultPanel(string name, string text)
    {
        // Like the list root, this is built with Build.Image alone, so the root itself does not
        // catch touches.
        GameObject root = Build.Image(name, null, 0, 0, 800, 500).gameObject;
        var close = root.AddComponent<PrefabCloseHelper>();
        Build.Text("Text", root.transform, text, 0, 60);
        Build.Button("ButtonClose", root.transform, 0, -150, close, "ButtonClosePrefab");
        return Build.Prefab(root);
    }
}

/*
 * Build creates the loading screen and fills LLContr's arrays so that index i of speechBubbleObjs
 * and quadVideoObjs belongs to entry i of Ids.gameLinksForSpeechBubbles. The bubbles, quads, small
 * face and overlays are created inactive, as are the play and next-level buttons, so LLContr
 * decides what shows.
 */
using UnityEngine;

// Loading screen: the face, and every few loads a promo speech bubble (one per Ids.gameLinksForSpeechBubbles
// entry; the last one holds the company links) with its video quad, overlays and "next level" button.
public static class LoadingLevelScene
{
    public static void Build()
    {
        Transform canvas = global::Build.Canvas().transform;
        var ll = global::Build.Obj("LLContr").AddComponent<LLContr>();
        ll.speechBubbleMaxShowCounter = 1f;
        ll.speechBubbleRandomMaxStep = 1f;

        ll.faceChanBigObj = global::Build.Image("FaceChanBig", canvas, 0, 0, 600, 600).gameObject;
        ll.faceChanSmallObj = global::Build.Image("FaceChanSmall", canvas, -350, -700, 250, 250, false).gameObject;
        // aSources holds the big face's source at index 0 and the small face's at index 1.
        ll.aSources = new[] { ll.faceChanBigObj.AddComponent<AudioSource>(), ll.faceChanSmallObj.AddComponent<AudioSource>() };
        global::Build.Text("TextLoading", canvas, "Loading...", 0, -400);

        int count = Ids.gameLinksForSpeechBubbles.Length;
        // The last index is the company-links bubble; with an empty Ids array it is -1 and both
        // arrays are empty.
        ll.zypCompanyLinksIdx = count - 1;
        ll.speechBubbleObjs = new GameObject[count];
        ll.quadVideoObjs = new GameObject[count];
        for (int i = 0; i < count; i++)
        {
            // All bubbles share one spot, 100 right of and 550 below the centre, so any two shown
            // at once overlap.
            GameObject bubble = global::Build.Image("SpeechBubble" + i, canvas, 100, -550, 700, 300, false).gameObject;
            global::Build.Text("Text", bubble.transform, i == count - 1 ? "Visit us: website, videos, store page, Facebook" : "Try another game of ours, free!", 0, 100);
            if (i == count - 1) CompanyLinks(bubble.transform, ll);
            else global::Build.Button("ButtonExternalLink", bubble.transform, 200, -60, ll, "ButtonExternalLink");
            ll.speechBubbleObjs[i] = bubble;
            // Each quad sits 2 up and 10 ahead of the origin, starts inactive and gets a
            // MeshRenderer here.
            ll.quadVideoObjs[i] = global::Build.Obj("QuadVideo" + i, null, new Vector3(0, 2, 10), active: false);
            ll.quadVideoObjs[i].AddComponent<MeshRenderer>();
        }

        ll.freeObj = global::Build.Text("Free", canvas, "FREE", -300, 500, false).gameObject;
        ll.imgBtnOverlays = global::Build.Image("ImgBtnOverlays", canvas, 0, 300, 900, 500, false).gameObject;
        // Both overlay buttons are children of ImgBtnOverlays, so they show and hide with it.
        global::Build.Button("ImgBtnLeftOverlay", ll.imgBtnOverlays.transform, -300, 0, ll, "ImgBtnLeftOverlay");
        global::Build.Button("ImgBtnVideoOverlay", ll.imgBtnOverlays.transform, 150, 0, ll, "ImgBtnVideoOverlay");
        ll.imgYouTubeObj = global::Build.Image("ImgYouTube", canvas, 0, 300, 150, 150, false).gameObject;
        ll.imgVideoExternObj = global::Build.Image("ImgVideoExtern", canvas, 350, 100, 150, 100, false).gameObject;
        ll.btnPlayObj = global::Build.Button("ButtonPlay", canvas, -250, -100, ll, "ButtonPlay", active: false).gameObject;
        ll.btnNextLevelObj = global::Build.Button("ButtonNextLevel", canvas, 250, -100, ll, "ButtonGoToNextLevel", active: false).gameObject;

        ll.fadingObj = global::Build.Fading(canvas);
    }

    private static void CompanyLinks(Transform bubble, LLContr ll)
    {
        // Four buttons in a 2 x 2 grid, 340 apart across and 120 between rows, each calling its
        // own LLContr handler.
        global::Build.Button("ButtonWebsite", bubble, -170, 20, ll, "ButtonVisitIxmelix");
        global::Build.Button("ButtonYouTube", bubble, 170, 20, ll, "ButtonIxmelixOnYouTube");
        global::Build.Button("ButtonStorePage", bubble, -170, -100, ll, "ButtonIxmelixOnGooglePlay");
        global::Build.Button("ButtonFacebook", bubble, 170, -100, ll, "ButtonIxmelixOnFacebook");
    }
}

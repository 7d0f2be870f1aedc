/*
 * Picks one entry from the configured device list to match the current screen and sizes every NGUI
 * UIRoot from it. Awake chooses the entry: an exact resolution match first (also rotated when
 * useForBothLandscapePortrait is set), otherwise the entry with the closest aspect ratio.
 * RefreshPanel applies that entry to the roots and then refreshes the GUITextureResolution
 * components under a panel. RefreshVisible, FixColliders and the refreshColliders coroutine redraw
 * widgets and rebuild colliders over several frames.
 */
using UnityEngine;
using System.Collections;
using Game;
using System;

public class GUIResolution : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it is only usable once this component has awakened.
    /// </summary>
    public static GUIResolution instance;

    [Serializable]
    public class Device
    {
        public string name;
        public int width;
        public int height;
        public float pixelSize = 1;
    }

    public Device[] deviceList;
    /// <summary>
    /// Index into deviceList chosen by GetResolution. It stays -1 when the list is empty.
    /// </summary>
    private int device;

    //flipped axes for portrait
    public bool useForBothLandscapePortrait = false;

    // Use this for initialization
    void Awake()
    {
        instance = this;
        GetResolution();
    }

    public void GetResolution()
    {
        device = -1;
        float ratio = ((float)Screen.width / (float)Screen.height);
        for (int i = 0; i < deviceList.Length; i++)
        {
            var d = deviceList[i];

            // When this is set, a device also matches if the screen is the same size rotated 90
            // degrees.
            if (useForBothLandscapePortrait)
            {
                if ((d.width == Screen.width && d.height == Screen.height) ||
                    (d.width == Screen.height && d.height == Screen.width))
                {
                    device = i;
                    break;
                }
            }
            else
            {
                if (d.width == Screen.width && d.height == Screen.height)
                {
                    device = i;
                    break;
                }
            }
        }

        // Fallback when there is no exact match. For example, a 1920x1080 screen (1.778) checked
        // against 1024x768 (1.333) and 1136x640 (1.775) picks 1136x640.
        if (device == -1)
        {
            //best fit
            int bestDevice = -1;
            float bestAspectDiff = 0;
            for (int i = 0; i < deviceList.Length; i++)
            {
                Device d = deviceList[i];
                float deviceRatio = (float)d.width / (float)d.height;
                checkAspect(ratio, deviceRatio, ref i, ref bestAspectDiff, ref bestDevice);

                if (useForBothLandscapePortrait)
                {
                    deviceRatio = (float)d.height / (float)d.width;
                    // Also checks the rotated ratio. The same index wins if either orientation is
                    // closer.
                    checkAspect(ratio, deviceRatio, ref i, ref bestAspectDiff, ref bestDevice);
                }
            }
            device = bestDevice;
        }
    }

    /// <summary>
    /// The first candidate always becomes the best. After that, only a strictly smaller difference
    /// replaces it, so ties keep the earlier device.
    /// </summary>
    void checkAspect(float aspect, float deviceAspect, ref int i, ref float bestAspectDiff, ref int bestDevice)
    {
        float diff = Mathf.Abs(aspect - deviceAspect);

        if (bestDevice == -1)
        {
            bestAspectDiff = diff;
            bestDevice = i;
        }
        else
        {
            if (diff < bestAspectDiff)
            {
                bestAspectDiff = diff;
                bestDevice = i;
            }
        }
    }

    /// <summary>
    /// Requires a non-empty deviceList, because a device index of -1 would be out of range.
    /// </summary>
    public Device GetDevice()
    {
        return deviceList[device];
    }

    /// <summary>
    /// Fixes the root height before refreshing textures, so each texture refresh sees the new root
    /// size. Only GUITextureResolution components sitting on widgets under go are refreshed.
    /// </summary>
    public void RefreshPanel(GameObject go)
    {
        FixRoot();

        var uiWidgets = go.GetComponentsInChildren<UIWidget>();
        if (uiWidgets != null)
        {
            foreach (var widget in uiWidgets)
            {
                var t = widget.GetComponent<GUITextureResolution>();
                if (t != null)
                {
                    t.Refresh();
                }
            }
        }
    }

    void FixRoot()
    {
        // By the code, h holds the device's width and w its height.
        int h = deviceList[device].width;
        int w = deviceList[device].height;
        // By default the root height is the device height scaled by pixelSize, for example 1536 ×
        // 1 = 1536.
        int height = (int)(w * deviceList[device].pixelSize);

        if (useForBothLandscapePortrait)
        {
            float ratio = ((float)Screen.width / (float)Screen.height);
            float deviceRatio = (float)deviceList[device].width / (float)deviceList[device].height;
            var diff = Mathf.Abs(ratio - deviceRatio);

            // When the screen's aspect differs from the device's by more than 0.01, the screen is
            // taken as rotated and the device width is used instead. For example, a device of
            // 2048x1536 with a 1536x2048 screen gives a height of 2048.
            if (diff > 0.01f)
            {
                height = (int)(h * deviceList[device].pixelSize);
            }
        }

        // change UIRoot height
        var t = Resources.FindObjectsOfTypeAll(typeof(UIRoot)) as UIRoot[];
        // FindObjectsOfTypeAll also returns inactive roots, so those are set up too.
        if (t == null || t.Length == 0)
        {
            Debug.LogWarning("retinaPro; Could not find the UIRoot. Please add a UIRoot to your scene. The manual height will be set to :" + height);
        }
        else
        {
            foreach (var item in t)
            {
                // Making the minimum and maximum equal to the manual height fixes every root at
                // the same height.
                item.scalingStyle = UIRoot.Scaling.Constrained;
                item.manualHeight = height;
                item.minimumHeight = height;
                item.maximumHeight = height;
            }
        }
    }

    /// <summary>
    /// Makes every widget on go and beneath it pixel perfect and marks it changed. When go has a
    /// panel, it also asks receivers to rebuild the panel, both before and after.
    /// </summary>
    void RefreshVisible(GameObject go)
    {
        if (go == null)
        {
            return;
        }

        var p = go.GetComponent<UIPanel>();
        if (p != null)
        {
            NGUITools.MarkParentAsChanged(go);
            go.BroadcastMessage("CreatePanel", SendMessageOptions.DontRequireReceiver);
        }

        var i = go.GetComponent<UIWidget>();
        if (i != null)
        {
            i.MakePixelPerfect();
            i.MarkAsChanged();
        }

        var list = go.GetComponentsInChildren<UIWidget>();
        if (list != null)
        {
            foreach (var item in list)
            {
                item.MakePixelPerfect();
                item.MarkAsChanged();
            }
        }
        if (p != null)
        {
            p.Refresh();
            go.BroadcastMessage("CreatePanel", SendMessageOptions.DontRequireReceiver);
            NGUITools.MarkParentAsChanged(go);
        }
    }

    //coroutine to refresh the colliders after updating the local scale of the panels
    IEnumerator refreshColliders(GameObject go)
    {
        // Spreads the work over several end-of-frame waits. Widgets are redrawn first, and
        // colliders are rebuilt only after the new scale has settled, then two more redraws
        // follow.
        yield return new WaitForEndOfFrame();
        RefreshVisible(go);
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        FixColliders(go);
        RefreshVisible(go);
        yield return new WaitForEndOfFrame();
        RefreshVisible(go);
        yield return null;
    }

    /// <summary>
    /// Resizes the BoxCollider on go and on each child that has one to match its widget. The panel
    /// is then rebuilt.
    /// </summary>
    void FixColliders(GameObject go)
    {
        if (go == null)
        {
            return;
        }

        var p = go.GetComponent<UIPanel>();

        // refresh collider
        var c = go.GetComponent<BoxCollider>();
        if (c != null)
        {
            NGUITools.AddWidgetCollider(c.gameObject);
        }

        var list = go.GetComponentsInChildren<BoxCollider>();
        if (list != null)
        {
            foreach (var item in list)
            {
                NGUITools.AddWidgetCollider(item.gameObject);
            }
        }

        if (p != null)
        {
            go.BroadcastMessage("CreatePanel", SendMessageOptions.DontRequireReceiver);
            p.Refresh();
        }
    }


}

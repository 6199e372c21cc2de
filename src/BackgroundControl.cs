/*
 * Scrolls a chain of NGUI background sprites, one per world, so that each seam follows a point in
 * the 3D scene. Add creates a background sprite and an overlap sprite for a world, and gives the
 * previous entry's overlap the transition image into that world. Each frame, Update projects every
 * entry's 3D overlap point from the main camera into the UI camera and pins the overlap sprite to
 * that height. It then hangs the neighbouring backgrounds halfHeight below and above each overlap,
 * and destroys the oldest entry once its overlap has scrolled below -2000.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public sealed class BackgroundControl : MonoBehaviour
{
    /// <summary>
    /// Holds one world's background and overlap sprites and the 3D point whose screen height places
    /// them.
    /// </summary>
    private class BackgroundInfo
    {
        private UISprite bgSprite;

        private UISprite overlapSprite;

        public BackgroundInfo(int index, UISprite bgSprite, UISprite overlapSprite, int worldId, int length)
        {
            this.bgSprite = bgSprite;
            bgSprite.spriteName = string.Format("bg_game_{0}", worldId);
            // NGUI draws higher depths on top, so every overlap (200 - index) is drawn above every
            // background (100 - index), and earlier entries are drawn above later ones.
            bgSprite.depth = 100 - index;
            bgTransform = bgSprite.transform;
            // Only the first background starts at the origin; later ones wait at y 1920, twice
            // halfHeight, until Update moves them.
            bgTransform.localPosition = index == 0 ? Vector3.zero : new Vector3(0, 1920, 0);

            this.overlapSprite = overlapSprite;
            overlapSprite.depth = 200 - index;
            overlapTransform = overlapSprite.transform;
            overlapTransform.localPosition = new Vector3(0, 4000, 0);

            // Add's default length of 99999 puts the point far from the origin until
            // SetLastWorldLength replaces it.
            overlapPos = new Vector3(-length, 0, length);
            overlapPos = Constants.ROT45 * overlapPos;
        }

        public Transform bgTransform
        {
            get;
            protected set;
        }

        public Transform overlapTransform
        {
            get;
            protected set;
        }

        public Vector3 overlapPos
        {
            get;
            protected set;
        }

        public void Destroy()
        {
            GameObject.Destroy(bgSprite.gameObject);
            GameObject.Destroy(overlapSprite.gameObject);
            bgSprite = null;
            overlapSprite = null;
            bgTransform = null;
            overlapTransform = null;
        }

        public void SetNextWorldId(int worldId)
        {
            overlapSprite.spriteName = string.Format("bg_game_overwrap_{0}", worldId);
        }

        public void SetLength(int length)
        {
            overlapPos = new Vector3(-length, 0, length);
        }
    }

    [SerializeField]
    private GameObject backgroundPrefab;

    [SerializeField]
    private GameObject overlapPrefab;

    private Camera cam3D;

    private Camera cam2D;

    private List<BackgroundInfo> infos;
    private int halfHeight = 960;

    void Awake()
    {
        cam3D = Camera.main;
        cam2D = NGUITools.FindCameraForLayer(gameObject.layer);

        infos = new List<BackgroundInfo>();
    }

    public void Add(int worldId, int length = 99999)
    {
        // The previous entry's overlap now shows the transition into this new world.
        if (infos.Count > 0)
        {
            infos.Get(-1).SetNextWorldId(worldId);
        }

        var bgSprite = NGUITools.AddChild(gameObject, backgroundPrefab);
        var overlap = NGUITools.AddChild(gameObject, overlapPrefab);
        infos.Add(new BackgroundInfo(infos.Count, bgSprite.GetComponent<UISprite>(), overlap.GetComponent<UISprite>(), worldId, length));
    }

    public void SetLastWorldLength(int length)
    {
        infos.Get(-1).SetLength(length);
    }

    void Update()
    {
        if (infos.IsNullOrEmpty()) return;

        for (int i = 0; i < infos.Count; i++)
        {
            var info = infos[i];

            var pos = cam2D.ViewportToWorldPoint(cam3D.WorldToViewportPoint(info.overlapPos));
            info.overlapTransform.position = pos;

            pos = info.overlapTransform.localPosition;
            pos.x = 0;
            // Only the height is kept: x and z are zeroed and y is floored, so a projected local y
            // of 512.7 becomes 512.
            pos.y = Mathf.FloorToInt(pos.y);
            pos.z = 0;
            info.overlapTransform.localPosition = pos;

            // While the overlap is below halfHeight, its own background hangs under it: an overlap
            // at y 500 puts the background at -460.
            if (pos.y < halfHeight)
            {
                info.bgTransform.localPosition = info.overlapTransform.localPosition - new Vector3(0, halfHeight, 0);
            }
        }

        // This loop runs after the first one, so its placement of the next world's background
        // wins. That background sits halfHeight above this overlap while the overlap is at or
        // above -halfHeight, so an overlap at y 300 gives 1260.
        for (int i = infos.Count - 2; i > -1; i--)
        {
            var info = infos[i];
            var nextInfo = infos[i + 1];
            if (info.overlapTransform.localPosition.y >= -halfHeight)
                nextInfo.bgTransform.localPosition = info.overlapTransform.localPosition + new Vector3(0, halfHeight, 0);
        }

        // At most one entry, the first, is removed per frame.
        if (infos[0].overlapTransform.localPosition.y < -2000)
        {
            infos[0].Destroy();
            infos.RemoveAt(0);
        }
    }
}

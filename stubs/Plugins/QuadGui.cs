// Stand-in for the game's quad GUI library (not the library itself): screen quads and texts with a
// centre location in pixels, tweens on the frame clock, and GUIManager, which turns a touch into
// "onGUIDown"/"onGUIUp" on the topmost drawn, enabled quad under it. Nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine;

public class Ani
{
    public enum Animate { OneShot }

    public enum AnimationEasingType { LinearEasing, SinusoidalEasing }
}

/// <summary>One AnimateTo + StartAnimation: named properties eased from where they were to the targets.</summary>
internal class QuadTween
{
    private readonly float duration;
    private readonly Ani.AnimationEasingType easing;
    private readonly Dictionary<string, object> targets = new Dictionary<string, object>();
    private readonly Dictionary<string, object> starts = new Dictionary<string, object>();
    private float elapsed;

    public QuadTween(float duration, object[] pairs)
    {
        this.duration = duration;
        for (int i = 0; i + 1 < pairs.Length; i += 2)
        {
            if ((string)pairs[i] == "easing") easing = (Ani.AnimationEasingType)pairs[i + 1];
            else targets[(string)pairs[i]] = pairs[i + 1];
        }
    }

    public void Start(Func<string, object> get)
    {
        foreach (string key in targets.Keys) starts[key] = get(key);
    }

    /// <summary>Moves the properties on by dt; false once the tween has ended.</summary>
    public bool Step(float dt, Action<string, object> set)
    {
        elapsed += dt;
        float t = duration <= 0 ? 1 : Math.Min(1, elapsed / duration);
        float e = easing == Ani.AnimationEasingType.SinusoidalEasing ? (1 - (float)Math.Cos(Math.PI * t)) / 2 : t;
        foreach (KeyValuePair<string, object> target in targets)
        {
            object from = starts[target.Key];
            if (from is Vector2) set(target.Key, (Vector2)from + ((Vector2)target.Value - (Vector2)from) * e);
            else if (from is Color) set(target.Key, (Color)from + ((Color)target.Value - (Color)from) * e);
        }
        return t < 1;
    }
}

/// <summary>The tween members the quads and texts share; each says how its properties are read and set.</summary>
public abstract class GUIAnimated : MonoBehaviour
{
    private QuadTween pending;
    private QuadTween running;

    protected abstract object Get(string property);
    protected abstract void Set(string property, object value);

    public void AnimateTo(float duration, GameObject callbackObj, object callbackMsg, object callbackParam, params object[] nameValuePairs)
    {
        pending = new QuadTween(duration, nameValuePairs);
    }

    public bool StartAnimation(Ani.Animate animType, GameObject callbackObj, object callbackMsg, object callbackParam)
    {
        if (pending == null) return false;
        running = pending;
        pending = null;
        running.Start(Get);
        return true;
    }

    void Update()
    {
        if (running != null && !running.Step(Time.deltaTime, Set)) running = null;
    }
}

public class GUISprite
{
    internal readonly GUIQuadObj quad;

    internal GUISprite(GUIQuadObj quad) { this.quad = quad; }
}

public class GUIQuadObj : GUIAnimated
{
    public Vector2 mLocation;
    public Vector2 mScale = new Vector2(1, 1);
    public Color mTint = Color.white;
    public bool mVisible = true;
    public bool mEnabled = true;
    public Vector2 mUV;
    public int mWidth;
    public int mHeight;
    /// <summary>Lower is nearer the viewer; equal depths put the later quad on top.</summary>
    public int GUIDepth;
    public string xmlName = string.Empty;
    public string[] animNames = new string[0];

    private bool initialised;
    private Vector2 initLocation;
    private int initWidth;
    private GUISprite sprite;
    internal bool inActiveList = true;
    public int order;
    private static int created;

    public Vector2 Location { get { return mLocation; } set { mLocation = value; } }
    public Vector2 Scale { get { return mScale; } set { mScale = value; } }
    public Color Tint { get { return mTint; } set { mTint = value; } }
    public bool Visible { get { return mVisible; } set { mVisible = value; } }
    public bool Enabled { get { return mEnabled; } set { mEnabled = value; } }
    public Vector2 UV { get { return mUV; } set { mUV = value; } }
    public int Width { get { return mWidth; } set { mWidth = value; } }
    public int Height { get { return mHeight; } set { mHeight = value; } }

    /// <summary>The location the quad had when it was initialised.</summary>
    public Vector2 InitLocation { get { Init(); return initLocation; } }
    public int InitWidth { get { Init(); return initWidth; } }

    public GUISprite mpGUISprite
    {
        get { return sprite ?? (sprite = new GUISprite(this)); }
    }

    /// <summary>Drawn: visible, on an active object and in its manager's active list.</summary>
    public bool Drawn
    {
        get { return this && gameObject.active && mVisible && inActiveList; }
    }

    void Awake()
    {
        order = ++created;
    }

    void Start()
    {
        Init();
    }

    private void Init()
    {
        if (initialised) return;
        initialised = true;
        initLocation = mLocation;
        initWidth = mWidth;
    }

    public void InitQuad(GUIQuadMgr mgr)
    {
        initialised = false;
        inActiveList = true;
        Init();
    }

    protected override object Get(string property)
    {
        if (property == "Location") return mLocation;
        if (property == "Scale") return mScale;
        return mTint;
    }

    protected override void Set(string property, object value)
    {
        if (property == "Location") mLocation = (Vector2)value;
        else if (property == "Scale") mScale = (Vector2)value;
        else mTint = (Color)value;
    }

    public bool Contains(Vector2 point)
    {
        float halfW = mWidth * Math.Abs(mScale.x) / 2, halfH = mHeight * Math.Abs(mScale.y) / 2;
        return Math.Abs(point.x - mLocation.x) <= halfW && Math.Abs(point.y - mLocation.y) <= halfH;
    }
}

public class GUIQuadMgr : MonoBehaviour
{
    public void InitQuadMgr()
    {
        foreach (Component c in GetComponentsInChildren(typeof(GUIQuadObj)))
            ((GUIQuadObj)c).InitQuad(this);
    }

    public void ReInitMgr()
    {
        InitQuadMgr();
    }

    public void RemoveFromActiveList(GUISprite sprite)
    {
        sprite.quad.inActiveList = false;
    }
}

public class GUITextObj : GUIAnimated
{
    public string mText = string.Empty;
    public bool mEnabled;
    public Vector2 mLocation;
    public int mGUIDepth;
    public Font font;
    public TextAlignment alignment;
    public TextAnchor anchor;
    private Material textMaterial;

    public string Text { get { return mText; } set { mText = value; } }
    public bool Enabled { get { return mEnabled; } set { mEnabled = value; } }
    public Vector2 Location { get { return mLocation; } set { mLocation = value; } }
    public int GUIDepth { get { return mGUIDepth; } set { mGUIDepth = value; } }

    public Material TextMaterial
    {
        get { return textMaterial ?? (textMaterial = new Material()); }
    }

    public void SetFormat(Font font, TextAlignment alignment, TextAnchor anchor, float scale, float spacing)
    {
        this.font = font;
        this.alignment = alignment;
        this.anchor = anchor;
    }

    protected override object Get(string property)
    {
        return mLocation;
    }

    protected override void Set(string property, object value)
    {
        mLocation = (Vector2)value;
    }
}

/// <summary>The numbered text slots of a GUIManager; a slot's object is made when first asked for.</summary>
public class GUITextMgr
{
    private readonly Transform parent;
    private readonly Dictionary<int, GUITextObj> texts = new Dictionary<int, GUITextObj>();

    internal GUITextMgr(Transform parent) { this.parent = parent; }

    public GUITextObj GetGUIText(int index)
    {
        GUITextObj text;
        if (!texts.TryGetValue(index, out text) || !text)
        {
            GameObject go = new GameObject("GUIText" + index);
            go.transform.parent = parent;
            text = go.AddComponent<GUITextObj>();
            texts[index] = text;
        }
        return text;
    }
}

public class GUIManager : MonoBehaviour
{
    private GUITextMgr textMgr;

    public GUITextMgr ptrTextMgr
    {
        get { return textMgr ?? (textMgr = new GUITextMgr(transform)); }
    }

    /// <summary>The topmost drawn, enabled quad under the point, or null.</summary>
    public static GUIQuadObj QuadAt(Vector2 point)
    {
        GUIQuadObj best = null;
        foreach (GUIQuadObj quad in FindObjectsOfType(typeof(GUIQuadObj)))
        {
            if (!quad.Drawn || !quad.mEnabled || !quad.Contains(point)) continue;
            if (best == null || quad.GUIDepth < best.GUIDepth || (quad.GUIDepth == best.GUIDepth && quad.order > best.order))
                best = quad;
        }
        return best;
    }

    void Update()
    {
        for (int i = 0; i < Input.touchCount; i++)
        {
            Touch touch = Input.GetTouch(i);
            string message = touch.phase == TouchPhase.Began ? "onGUIDown" : touch.phase == TouchPhase.Ended ? "onGUIUp" : null;
            if (message == null) continue;
            GUIQuadObj quad = QuadAt(touch.position);
            if (quad) quad.SendMessage(message, touch, SendMessageOptions.DontRequireReceiver);
        }
    }
}

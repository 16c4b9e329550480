// Stand-in for the game's sprite library (not the library itself): sprites that hide, play
// numbered frame animations on the frame clock, and the managers that hold them. Nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine;

public class SpriteRoot : MonoBehaviour
{
    public bool managed;
    public SpriteManager manager;
    public bool hidden;

    public virtual void Hide(bool tf)
    {
        hidden = tf;
    }

    public bool IsHidden()
    {
        return hidden;
    }
}

[Serializable]
public class UVAnimation
{
    public int frameCount = 8;
    public float framerate = 12f;
    public bool loop = true;
    public int curFrame;

    /// <summary>The frame now showing.</summary>
    public int GetCurPosition()
    {
        return curFrame;
    }
}

public class PackedSprite : SpriteRoot
{
    public UVAnimation[] animations = new UVAnimation[0];
    public int curAnimIndex;
    public bool playing;
    private float frameTimer;

    public void PlayAnim(int index)
    {
        PlayAnim(index, 0);
    }

    /// <summary>Plays animation index from the given frame; missing animations get the default shape.</summary>
    public void PlayAnim(int index, int frame)
    {
        while (animations.Length <= index)
        {
            Array.Resize(ref animations, animations.Length + 1);
            animations[animations.Length - 1] = new UVAnimation();
        }
        curAnimIndex = index;
        animations[index].curFrame = frame % animations[index].frameCount;
        frameTimer = 0;
        playing = true;
    }

    public void StopAnim()
    {
        playing = false;
    }

    public UVAnimation GetCurAnim()
    {
        if (animations.Length <= curAnimIndex) PlayAnim(curAnimIndex);
        return animations[curAnimIndex];
    }

    /// <summary>Registers again with its manager and starts from the first frame.</summary>
    public void ReLoad()
    {
        if (manager) manager.AddSprite(this);
        PlayAnim(curAnimIndex);
    }

    void Update()
    {
        if (!playing) return;
        UVAnimation anim = animations[curAnimIndex];
        frameTimer += Time.deltaTime;
        while (frameTimer >= 1f / anim.framerate && playing)
        {
            frameTimer -= 1f / anim.framerate;
            if (anim.curFrame + 1 < anim.frameCount) anim.curFrame++;
            else if (anim.loop) anim.curFrame = 0;
            else playing = false;
        }
    }
}

public class SpriteManager : MonoBehaviour
{
    public List<SpriteRoot> sprites = new List<SpriteRoot>();

    public SpriteRoot AddSprite(SpriteRoot sprite)
    {
        if (!sprites.Contains(sprite)) sprites.Add(sprite);
        return sprite;
    }

    /// <summary>Drops the sprites that no longer exist.</summary>
    public void ReInit()
    {
        sprites.RemoveAll(s => !s);
    }
}

public class CSpriteFrame
{
}

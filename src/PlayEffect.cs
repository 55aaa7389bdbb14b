/*
 * Bundles an attack effect's animator, sprite renderer and resting sprite for other scripts.
 */
using UnityEngine;

public class PlayEffect : MonoBehaviour {
    public Animator anim;
    public SpriteRenderer render;

    public Sprite Sprite;
}

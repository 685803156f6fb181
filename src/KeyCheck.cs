/*
 * Models a locked door that holds the player back until the key for SetNum is used, then plays one
 * of three opening sequences: fire put out, ladder hole opened, or wire cut. While a PlayerArea
 * sensor overlaps the door and KeyManager reports no key for SetNum, OnTriggerStay2D raises the
 * matching PlayerManager block flag, and OnTriggerExit2D clears all four. A collider tagged Player
 * runs the opening sequence and disables the box collider, which ends further trigger calls and
 * makes CheckUI return early. LoadSaveData replays the same visuals without using a key, so a
 * saved opened door can be restored.
 */
using UnityEngine;
using System.Collections;

public class KeyCheck : MonoBehaviour
{
    public BoxCollider2D box;
    public MeshRenderer meshRenderer;
    public tk2dSpriteAnimator doorAnimator;
    public AudioClip useKey;
    public Animator keyAnimator;
    public SpriteRenderer keySprite;

    // KEY 1
    public ParticleSystem fxFireOn;
    public ParticleSystem fxFireOff;
    public AudioSource sfxFire;

    // KEY 2
    public tk2dSprite holeSprite;
    public MeshRenderer holeMesh;
    public Animation holeAnim;
    public ParticleSystem fxLadderWidth;
    public ParticleSystem fxLadderHeight;

    // KEY 3
    public tk2dSprite wireSprite;
    public Animation wireAnim;
    public SkinnedMeshRenderer wireSkinnedMesh;
    public ParticleSystem fxWireCut1;
    public ParticleSystem fxWireCut2;
    public ParticleSystem fxWireSmoke;

    /// <summary>
    /// Chooses both the key slot checked in KeyManager and the opening variant: 1 is fire, 2 is
    /// ladder hole, 3 is wire.
    /// </summary>
    public int SetNum;
    /// <summary>
    /// Clip played on doorAnimator for variants 1 and 3; for variant 2, whether it contains "up"
    /// decides which hole animation and particles run.
    /// </summary>
    public string afterClip;

    private GameObject player;
    /// <summary>
    /// Gates FlashEffect: while false, the next FlashEffect step resets the tint to opaque white
    /// and stops.
    /// </summary>
    private bool isFlash = false;
    private bool upAndDown = false;
    private Color color;
    /// <summary>
    /// Once true, SFXFireCheck keeps the fire sound muted whatever the player's distance.
    /// </summary>
    private bool isExtinguishFire = false;



    // Use this for initialization
    void Start()
    {
        color = new Color(1f, 1f, 1f, 1f);

        player = StageManager.instance.GetPlayer();

        // Variants 2 and 3 register their hole or wire sprite with OrderManager at the parent's
        // position, using the Door order type; variant 1 needs no entry.
        switch (SetNum)
        {
            case 1:
                break;
            case 2:
                OrderManager.instance.SetOrder(holeSprite.gameObject, transform.parent.position, OrderManager.OrderType.Door);
                break;
            case 3:
                OrderManager.instance.SetOrder(wireSprite.gameObject, transform.parent.position, OrderManager.OrderType.Door);
                break;
        }
    }

    private void OnTriggerStay2D(Collider2D coll)
    {

        // A PlayerArea sensor is blocked only while no key is held, and only the flag for the side
        // named by that sensor is set; any other sensor name sets nothing.
        if (coll.gameObject.CompareTag("PlayerArea") && KeyManager.instance.GetKeyInfo(SetNum) == false)
        {
            if (coll.gameObject.name.Equals("RightArea"))
            {
                PlayerManager.instance.IsBlockRight = true;
            }
            else if (coll.gameObject.name.Equals("LeftArea"))
            {
                PlayerManager.instance.IsBlockLeft = true;
            }
            else if (coll.gameObject.name.Equals("DownArea"))
            {
                PlayerManager.instance.IsBlockDown = true;
            }
            else if (coll.gameObject.name.Equals("UpArea"))
            {
                PlayerManager.instance.IsBlockUp = true;
            }
        }
        else if (coll.gameObject.CompareTag("Player"))
        {
            // The key prompt animation is reset before the key is consumed, and the door is
            // recorded with CheckPointManager so the opened state can be restored later.
            keyAnimator.SetInteger("AnimState", 0);
            CheckPointManager.instance.AddOpenDoorSetNum(SetNum);

            KeyManager.instance.UseKey(SetNum);
            PlayerManager.instance.StartCoroutine(PlayerManager.instance.CoPlayOneShot(useKey, 0f));
            isFlash = false;

            // Each case must stay in step with the matching case in LoadSaveData, so that a
            // restored door looks the same as one opened live.
            switch (SetNum)
            {
                case 1:
                    doorAnimator.Play(afterClip);

                    fxFireOn.Stop();
                    fxFireOn.Clear();
                    fxFireOff.Play();
                    isExtinguishFire = true;
                    sfxFire.volume = 0.0f;
                    break;

                case 2:
                    // An afterClip containing "up" plays the "width" animation with the height
                    // particles; any other clip plays "height" with the width particles.
                    if (afterClip.Contains("up"))
                    {
                        holeAnim.Play("width");
                        fxLadderHeight.Play();
                    }
                    else
                    {
                        holeAnim.Play("height");
                        fxLadderWidth.Play();
                    }
                    holeMesh.enabled = false;
                    break;

                case 3:
                    wireSkinnedMesh.enabled = true;
                    doorAnimator.Play(afterClip);
                    wireAnim.Play("cutting");
                    fxWireCut1.Play();
                    fxWireCut2.Play();
                    fxWireSmoke.Play();
                    break;
            }

            // Disabling the collider stops later trigger calls, so the key is used only once, and
            // it marks the door as open for CheckUI.
            box.enabled = false;
        }
    }

    private void OnTriggerExit2D(Collider2D coll)
    {
        // All four block flags are cleared together, not only the side that left, so any sensor
        // leaving frees every direction.
        if (coll.gameObject.CompareTag("PlayerArea"))
        {
            isFlash = false;
            PlayerManager.instance.IsBlockDown = false;
            PlayerManager.instance.IsBlockUp = false;
            PlayerManager.instance.IsBlockLeft = false;
            PlayerManager.instance.IsBlockRight = false;
        }
    }

    /// <summary>
    /// Alpha steps by 0.1 every 0.05 s and reverses near the ends: from 1.0 it falls for about ten
    /// steps to below 0.1, then rises until above 0.9. Each step starts a new coroutine rather than
    /// looping, and the chain ends on the first step that finds isFlash false.
    /// </summary>
    IEnumerator FlashEffect()
    {
        if (!isFlash)
        {
            meshRenderer.transform.renderer.material.SetColor("_TintColor", new Color(1, 1, 1, 1));
        }
        else
        {
            if (upAndDown == false)
            {
                color.a -= 0.1f;
                if (color.a < 0.1f)
                {
                    upAndDown = true;
                }

            }
            else if (upAndDown == true)
            {
                color.a += 0.1f;
                if (color.a > 0.9f)
                {
                    upAndDown = false;
                }

            }

            meshRenderer.transform.renderer.material.SetColor("_TintColor", color);
            yield return new WaitForSeconds(0.05f);

            StartCoroutine(FlashEffect());
        }
    }

    /// <summary>
    /// Applies the opened look for a door already opened in saved data, with no key use, sound or
    /// checkpoint call, then disables the collider as the live path does.
    /// </summary>
    public void LoadSaveData()
    {
        switch (SetNum)
        {
            case 1:
                doorAnimator.Play(afterClip);

                fxFireOn.Stop();
                fxFireOn.Clear();
                fxFireOff.Play();
                isExtinguishFire = true;
                sfxFire.volume = 0.0f;
                break;

            case 2:
                if (afterClip.Contains("up"))
                {
                    holeAnim.Play("width");
                    fxLadderHeight.Play();
                }
                else
                {
                    holeAnim.Play("height");
                    fxLadderWidth.Play();
                }
                holeMesh.enabled = false;
                break;

            case 3:
                wireSkinnedMesh.enabled = true;
                doorAnimator.Play(afterClip);
                wireAnim.Play("cutting");
                fxWireCut1.Play();
                fxWireCut2.Play();
                fxWireSmoke.Play();
                break;
        }

        box.enabled = false;
    }

    public void SFXFireCheck()
    {
        // Extinguished fire or globally disabled SFX mutes the sound and skips the distance check.
        if (isExtinguishFire || UserData.enableSFX == false)
        {
            sfxFire.volume = 0.0f;
            return;
        }

        float x1 = transform.position.x;
        float y1 = transform.position.y;
        float x2 = PlayerManager.instance.transform.position.x;
        float y2 = PlayerManager.instance.transform.position.y;
        // Distance is measured in the XY plane only, so depth is ignored.
        float distance = Mathf.Sqrt((x1 - x2) * (x1 - x2) + (y1 - y2) * (y1 - y2));

        // Volume falls in steps: within 1 unit it is full, up to 2 it is 0.7, up to 3 it is 0.3,
        // and beyond that it is silent. For example, a distance of 1.5 gives 0.7.
        if (distance <= 1.0f)
        {
            sfxFire.volume = 1.0f;
        }
        else if (distance <= 2.0f)
        {
            sfxFire.volume = 0.7f;
        }
        else if (distance <= 3.0f)
        {
            sfxFire.volume = 0.3f;
        }
        else
        {
            sfxFire.volume = 0.0f;
        }

    }

    public void CheckUI(bool isShow)
    {
        // An opened door, whose collider is disabled, never shows the key prompt again.
        if (!box.enabled)
        {
            return;
        }

        if (isShow)
        {
            // The prompt appears with an opaque sprite and AnimState 1 only when the key for
            // SetNum is held; without the key, showing does nothing.
            if (KeyManager.instance.GetKeyInfo(SetNum))
            {
                keySprite.color = new Color(1f, 1f, 1f, 1f);
                keyAnimator.SetInteger("AnimState", 1);
            }
            else if (!KeyManager.instance.GetKeyInfo(SetNum))
            {
            }
        }
        else
        {
            keyAnimator.SetInteger("AnimState", 0);
        }
    }


}

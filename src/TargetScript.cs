/*
 * Runs a pooled bombing target. ShowTarget waits, may open the bombing tutorial, starts the target
 * animation and schedules StopTarget, which ends the target through TargetEnd. TargetSet switches
 * from the child collider to the main one, and AnimationSet plays the lock trigger and sound.
 * TargetEnd and TargetMissed tag the target for removal, detach its post and return it to the
 * GameObjectPooling pool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
//<summary>
//Controls Target Behaviour.
//<summary>

public class TargetScript : MonoBehaviour
{
    public Collider2D targetCollider;
    public Collider2D targetChildCollider;
    public Animator anim;
    public bool targetGothit = false;
    public Transform post;
    public GunTurret gunShootBack;
    public AudioSource targetLockSound;
    public SpriteRenderer targetSprite;
    public List<Sprite> targetSprites;

    private void Start()
    {
        int variant = Random.Range(0, 2);
        // variant is 0 or 1, so the sprite list is read as two groups of four; tier 2 picks sprite
        // 2 or 6.
        targetSprite.sprite = targetSprites[TierChanger.tier + variant * 4];
    }

    private void CheckIsTutoiral()
    {
        int showTutorial = int.Parse((string)DatabaseManager.Instance.playerDataDictionary["ShowTutorial"]);
        // A stored 1 pauses the game, shows the tutorial and saves 2 so it appears only once; any
        // other value keeps time running and destroys the panel.
        if (showTutorial == 1)
        {
            Time.timeScale = 0;
            GameUIController.Instance.isGamePause = true;
            GameUIController.Instance.bombingTutorilaPanel.SetActive(true);
            DatabaseManager.Instance.SaveValue("ShowTutorial", "2");
        }
        else
        {
            Time.timeScale = 1;
            Destroy(GameUIController.Instance.bombingTutorilaPanel);
        }
    }

    private void OnEnable()
    {
        // The target's own rotation is handed to its post, and the target itself is set upright.
        post.localEulerAngles = transform.localEulerAngles;
        transform.localEulerAngles = Vector3.zero;
    }

    private void OnDisable()
    {
        anim.enabled = false;
        targetCollider.enabled = false;
        // Resets the tag, so a reused target no longer carries TargetRemove.
        transform.tag = "Target";
    }

    public void TargetSet()
    {
        targetChildCollider.enabled = false;
        targetCollider.enabled = true;      
        GetComponent<AudioSource>().Play();
    }
    public void TargetEnd()
    {
        GameUIController.Instance.TargetMissedText.SetActive(true);
        gunShootBack.gunTrigger = true;
        post.gameObject.GetComponent<TargetCheckPost>().StopShoot();
        // A target that AnimationSet locked was counted there; only its own lock is cleared.
        bool locked = PlayerController.Instance.bombingTarget == transform;
        if (locked)
            PlayerController.Instance.bombingTarget = null;
        targetGothit = false;
        // The post is moved out of the target's hierarchy before the target goes back to its pool.
        post.parent = transform.root.parent;
        anim.enabled = false;
        transform.tag = "TargetRemove";
        targetCollider.enabled = false;
        targetChildCollider.enabled = true;
        GameObjectPooling.Instance.ReturnObject(gameObject, GameObjectPooling.ObjectType.Target);
        // totalTargets is lowered here unless AnimationSet lowered it, so each target lowers it once.
        if (!locked)
            GameObjectPooling.Instance.totalTargets--;
    }

    public void TargetMissed()
    {
        // Unlike TargetEnd, this clears the bombing target without checking it and leaves
        // totalTargets unchanged; gunTrigger ends false.
        PlayerController.Instance.bombingTarget = null;
        targetGothit = false;
        gunShootBack.gunTrigger = true;
        transform.tag = "TargetRemove";
        targetCollider.enabled = false;
        targetChildCollider.enabled = true;
        post.parent = transform.root.parent;
        gunShootBack.gunTrigger = false;
        GameObjectPooling.Instance.ReturnObject(gameObject, GameObjectPooling.ObjectType.Target);
    }

    public void AnimationSet()
    {
        anim.SetTrigger("TargetSet");
        post.GetComponent<Collider2D>().enabled = true;
        targetLockSound.Play();
        // Lowers the remaining target count when the target is locked.
        GameObjectPooling.Instance.totalTargets--;
    }

    public IEnumerator ShowTarget()
    {
        yield return Yielders.Get(6f);
        CheckIsTutoiral();
        anim.enabled = true;
        // Clears isTargetActive as soon as this target appears.
        GameObjectPooling.Instance.isTargetActive = false;
        StartCoroutine(StopTarget());
    }
    /// <summary>
    /// Ends the target through TargetEnd after the Yielders.Get(10f) wait.
    /// </summary>
    IEnumerator StopTarget()
    {
        yield return Yielders.Get(10f);
        TargetEnd();
    }
}

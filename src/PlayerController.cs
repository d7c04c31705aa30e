using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The player plane (tagged Player). Once playerTouchObject is on and the game is not paused it
/// moves as the saved InputType says (0: follows the held touch, 1: joystick axes) within
/// boundary, and fires bullets and missiles from BulletPoolManager. It takes damage from enemy
/// shots and planes, picks up medals and resources, bombs targets and ends the game at zero health.
/// </summary>
public class PlayerController : MonoBehaviour
{
    public static PlayerController Instance;

    public float playerHelth;
    public Slider healthSlider;
    public GameObject smoke, bigSmoke;
    public GameObject playerTouchObject;

    public float moveSpeed = 8f, flyAwaySpeed = 10f;
    public Boundary boundary = new Boundary { xMin = -2.5f, xMax = 2.5f, yMin = -4f, yMax = 3f };
    public bool movePlane = true;

    public bool isPlayerShooting = true;
    public ShootSpawnPositions bulletSpawns, missileSpawns;
    public float fireRate = 0.15f, missileRate = 1f;
    public int playerBulletDamage = 1, playerMissileDamage = 2;

    public float bulletDamage = 1f, missileDamage = 3f, crashDamage = 10f;
    public bool isPlayerImmortal;
    public bool isHealthLow;

    public int medalValue = 10, targetScore = 500;
    /// <summary>
    /// Fires the two target missiles (TargetGun) at a target being bombed.
    /// </summary>
    public GameObject targetGun;
    [NonSerialized]
    public Transform bombingTarget;

    int inputType;
    float maxHelth, nextFire, nextMissile;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        inputType = PlayerPrefs.GetInt("InputType", 0);
        // Levels are 1-based and the balance table 0-based, as in ReviveNPlay.
        maxHelth = playerHelth = BalanceChanger.playerPlaneHP[int.Parse(DatabaseManager.Instance.GetValue("SelectedLevel")) - 1];
        healthSlider.maxValue = maxHelth;
        healthSlider.value = playerHelth;
    }

    void Update()
    {
        if (GameUIController.Instance.isGamePause || !movePlane || !playerTouchObject.activeSelf)
            return;

        Vector3 position = transform.position;
        if (inputType == 1)
            position += new Vector3(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"), 0f) * moveSpeed * Time.deltaTime;
        else if (Input.GetMouseButton(0))
        {
            Vector3 touch = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            position = Vector3.MoveTowards(position, new Vector3(touch.x, touch.y, position.z), moveSpeed * Time.deltaTime);
        }
        transform.position = new Vector3(Mathf.Clamp(position.x, boundary.xMin, boundary.xMax), Mathf.Clamp(position.y, boundary.yMin, boundary.yMax), position.z);

        if (isPlayerShooting && Time.time >= nextFire)
        {
            nextFire = Time.time + fireRate;
            Shoot(BulletPoolManager.BulletType.PlayerBullet, bulletSpawns);
        }
        if (isPlayerShooting && Time.time >= nextMissile)
        {
            nextMissile = Time.time + missileRate;
            Shoot(BulletPoolManager.BulletType.PlayerMissile, missileSpawns);
        }
    }

    void Shoot(BulletPoolManager.BulletType type, ShootSpawnPositions spawns)
    {
        foreach (Transform spawn in spawns.positions)
        {
            GameObject shot = BulletPoolManager.Instance.GetObject(type);
            if (shot == null)
                continue;
            shot.transform.position = spawn.position;
            shot.transform.rotation = spawn.rotation;
            shot.SetActive(true);
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        switch (other.tag)
        {
            case "EnemyBullet":
            case "CircleBulletType1":
            case "CircleBulletType2":
            case "MissileType1":
            case "MissileType2":
            case "MissileType3":
                // These tags are also BulletType names.
                BulletPoolManager.Instance.ReturnObject(other.gameObject, (BulletPoolManager.BulletType)Enum.Parse(typeof(BulletPoolManager.BulletType), other.tag));
                TakeDamage(other.tag.StartsWith("Missile") ? missileDamage : bulletDamage);
                break;
            case "Enemy":
                // The enemy plane destroys itself on touching the Player tag.
                TakeDamage(crashDamage);
                break;
            case "Medal":
                GameUIController.Instance.medalCount += medalValue;
                GameUIController.Instance.medalCountText.text = GameUIController.Instance.medalCount.ToString();
                GameObjectPooling.Instance.ReturnObject(other.gameObject, GameObjectPooling.ObjectType.Medal);
                break;
            case "Oil":
            case "Food":
            case "Water":
                // The resource shown is a child of its ResourceBox, which goes back to the pool.
                PowerUpManager.Instance.CollectResource((GameObjectPooling.ResourceType)Enum.Parse(typeof(GameObjectPooling.ResourceType), other.tag));
                GameObjectPooling.Instance.ReturnObject(other.transform.parent.gameObject, GameObjectPooling.ObjectType.Resource);
                break;
            case "Target":
                // Only a shown target has its Target-tagged collider on.
                if (bombingTarget == null)
                    StartCoroutine(Bomb(other.GetComponent<TargetScript>()));
                break;
        }
    }

    /// <summary>
    /// Locks the target (AnimationSet), fires the target missiles and, a second later, counts the
    /// hit unless the target timed out meanwhile (TargetEnd clears bombingTarget). TargetMissed then
    /// puts it away.
    /// </summary>
    IEnumerator Bomb(TargetScript target)
    {
        bombingTarget = target.transform;
        target.AnimationSet();
        targetGun.SetActive(true);
        yield return Yielders.Get(1f);
        if (bombingTarget != target.transform)
            yield break;
        target.targetGothit = true;
        GameUIController ui = GameUIController.Instance;
        ui.targetCounter++;
        ui.targetCounterValue.text = ui.targetCounter + "/" + GameObjectPooling.Instance.requiredTargets;
        ui.UpdateScore(targetScore);
        target.TargetMissed();
    }

    /// <summary>
    /// No damage while immortal after a revive, under the shield, or already down. Smoke shows
    /// under 30% health and big smoke under 15%; at zero the plane explodes and the game is over.
    /// </summary>
    void TakeDamage(float damage)
    {
        if (isPlayerImmortal || PowerUpManager.Instance.isAGMonline || playerHelth <= 0)
            return;
        playerHelth -= damage;
        healthSlider.value = playerHelth;
        isHealthLow = playerHelth < maxHelth * 0.3f;
        smoke.SetActive(isHealthLow);
        bigSmoke.SetActive(playerHelth < maxHelth * 0.15f);
        GameUIController.Instance.redGlowSounds.gameObject.SetActive(isHealthLow);
        if (playerHelth <= 0)
        {
            GameObject explosion = GameObjectPooling.Instance.GetObject(GameObjectPooling.ObjectType.Explosion);
            explosion.transform.position = transform.position;
            explosion.SetActive(true);
            playerTouchObject.SetActive(false);
            GameUIController.Instance.PlayerGameOver();
        }
    }

    /// <summary>
    /// Called once the level is won (movePlane is cleared first): the plane stops shooting and
    /// flies up off the screen.
    /// </summary>
    public void MovePlaneFaster()
    {
        isPlayerShooting = false;
        StartCoroutine(FlyAway());
    }

    IEnumerator FlyAway()
    {
        while (true)
        {
            transform.Translate(Vector3.up * flyAwaySpeed * Time.deltaTime);
            yield return null;
        }
    }
}

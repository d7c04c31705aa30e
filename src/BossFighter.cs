/*
 * Runs a boss enemy: on enable it reads its hit points, score and cash reward for the selected
 * level from the game CSV, glides to bossPosition, then attaches a shoot pattern chosen by how
 * much health it has lost. Player hits in OnTriggerEnter2D lower health, shrink the health bar
 * and, through ChangeAttack, swap the pattern at the 30 and 60 percent loss marks. The first hit
 * that takes health to zero counts the kill, pays out score and cash, and ends the level as a win
 * through BossDead. isDead limits that payout to once per enable.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

//<summary>
//Boss fighter.
//<summary>

public class BossFighter : MonoBehaviour
{
    public Transform bossPosition;
    public float health;
    public GameObject LaserGreenHit;
    public GameObject Explosion;
    public List<BossShootPattern> bossPattern;
    public Animator bossAnim;
    public int giveAwayScore;
    public int giveAwayCash;
    public int bossType;
    private int currentPattern;
    /// <summary>
    /// Starts at Low, so the first ChangeAttack(High) made on arrival always differs and builds a
    /// pattern.
    /// </summary>
    CSVManager.BossHealth activePatternName = CSVManager.BossHealth.Low;
    /// <summary>
    /// Starting health from the CSV; both the bar width and the loss percentage are measured
    /// against it.
    /// </summary>
    float bossTotalHealth;
    bool isDead = false;
    public Transform fillSprite;

    /// <summary>
    /// Pattern object currently parented to the boss; it is destroyed and replaced on each change.
    /// </summary>
    GameObject activePattern;

    void OnEnable()
    {
        // 0.2 is the full bar width; each hit later scales it down in proportion to the remaining
        // health.
        fillSprite.localScale = new Vector3(0.2f, 0.01f, 1);
        StartCoroutine(MoveToBattlePosition());
        isDead = false;
        string[,] csvData = CSVManager.Instance.GameDataCSV;
        // Each value is found by column name, then by the row whose name is the selected level
        // number; int.Parse throws if the cell is not an integer.
        health = int.Parse(csvData[CSVReader.GetIndexOfColumnByName(csvData, "boss_hp"), CSVReader.GetIndexOfRowByName(csvData, GameUIController.Instance.selectedLevel.ToString())]);
        giveAwayScore = int.Parse(csvData[CSVReader.GetIndexOfColumnByName(csvData, "boss_giveaway_score"), CSVReader.GetIndexOfRowByName(csvData, GameUIController.Instance.selectedLevel.ToString())]);
        giveAwayCash = int.Parse(csvData[CSVReader.GetIndexOfColumnByName(csvData, "boss_giveaway_cash"), CSVReader.GetIndexOfRowByName(csvData, GameUIController.Instance.selectedLevel.ToString())]);
        bossTotalHealth = health;
    }

    IEnumerator MoveToBattlePosition()
    {
        // Moves at most 0.1 units toward bossPosition each step, then measures the remaining gap.
        this.gameObject.transform.position = Vector2.MoveTowards(this.gameObject.transform.position, bossPosition.position, 0.1f);
        yield return Yielders.Get(0f);
        var distance = Vector2.Distance(this.gameObject.transform.position, bossPosition.position);

        if (distance < 0.1f)
        {
            ChangeAttack(CSVManager.BossHealth.High);
            bossAnim.enabled = true;
            // Random.Range with int bounds excludes the upper value, so i is 0 or 1.
            int i = Random.Range(0, 2);
            if (i == 0)
            {
                bossAnim.SetTrigger("Movement1");
            }
            else
            {
                bossAnim.SetTrigger("Movement2");
            }
        }
        else
        {
            // The boss is not yet within 0.1 units, so a new copy of this coroutine takes the next
            // step.
            StartCoroutine(MoveToBattlePosition());
        }
    }

    void ChangeAttack(CSVManager.BossHealth bossCurrentHP)
    {
        Debug.Log(string.Format("activePatternName: {0}, bossCurrentHP: {1}", activePatternName, bossCurrentHP));
        // Nothing happens if the requested pattern is already active.
        if (activePatternName != bossCurrentHP)
        {
            Debug.Log(string.Format("activePattern: {0}", activePattern));
            if (activePattern)
            {
                Destroy(activePattern);
            }
            activePattern = CSVManager.Instance.GetBossPattern(bossCurrentHP);
            activePattern.transform.parent = this.gameObject.transform;
            // Halves whatever scale the returned pattern has, then centres it on the boss.
            activePattern.transform.localScale = activePattern.transform.localScale * 0.5f;
            activePattern.transform.localPosition = Vector3.zero;
            activePatternName = bossCurrentHP;
        }
    }

    IEnumerator PlayRandomAnimation()
    {
        yield return Yielders.Get(15f);

        // i ranges from 0 to 3: 1 and 2 pick a movement, while 0 and 3 both play Idle, so Idle
        // comes up half the time.
        var i = Random.Range(0, 4);
        if (i == 1)
        {
            bossAnim.SetTrigger("Movement1");
        }
        else if (i == 2)
        {
            bossAnim.SetTrigger("Movement2");
        }
        else
        {
            bossAnim.SetTrigger("Idle");
        }

        // Loops forever, playing one random animation per wait.
        StartCoroutine(PlayRandomAnimation());
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // Enemy missiles passing the boss's collider are ignored.
        if (other.CompareTag("MissileType1") || other.CompareTag("MissileType2") || other.CompareTag("MissileType3"))
        {
            return;
        }

        if (other.CompareTag("PlayerLaser") || other.CompareTag("PlayerMissile") || other.name == "B-17")
        {
            // A missile, or contact with the object named B-17, takes one point here and, if
            // health is still above zero, one more below; with health 10 a missile leaves 8 while
            // a laser leaves 9.
            if (other.name == "B-17" || other.CompareTag("PlayerMissile"))
            {
                health--;
            }
            if (health > 0)
            {
                
                health--;
                // Example: with bossTotalHealth 100 and health 40, the bar width is 0.08 and 60
                // percent of health is lost.
                fillSprite.localScale = new Vector3(((0.2f * health) / bossTotalHealth), 0.01f, 1);
                var lostHealth = bossTotalHealth - health;
                var percent = (lostHealth / bossTotalHealth) * 100;
                
                // Both bounds are strict, so at exactly 30 or 60 percent lost the pattern stays as
                // it is; above 60 percent it moves to Low.
                if (percent > 30f && percent < 60f)
                {
                    if (activePatternName != CSVManager.BossHealth.Medium)
                    {
                        ChangeAttack(CSVManager.BossHealth.Medium);
                    }
                }else if (percent > 60f)
                {
                    if (activePatternName != CSVManager.BossHealth.Low)
                    {
                        ChangeAttack(CSVManager.BossHealth.Low);
                    }
                    
                }
                
            }
            // isDead lets only the first hit at zero or below pay out, since later hits can push
            // health further down.
            if (health <= 0 && !isDead)
            {
                
                PowerUpManager.Instance.isAGMonline = false;
                UpdateBossCount();
                Instantiate(Explosion, transform.position, transform.rotation);
                GameUIController.Instance.UpdateScore(giveAwayScore);
                isDead = true;
                Debug.Log("Health");
                AddCash();
                StartCoroutine(BossDead());
                PlayerController.Instance.isPlayerShooting = false;
            }

            // The shot goes back to its pool whether or not it killed the boss.
            if (other.CompareTag("PlayerLaser"))
                BulletPoolManager.Instance.ReturnObject(other.gameObject, BulletPoolManager.BulletType.PlayerBullet);
            else if (other.CompareTag("PlayerMissile"))
                BulletPoolManager.Instance.ReturnObject(other.gameObject, BulletPoolManager.BulletType.PlayerMissile);
        }
    }

    

    void AddCash()
    {
        GameUIController.Instance.giveAwayCash = giveAwayCash;
    }

    void UpdateBossCount()
    {
        // The stored count is kept as a string, so it is parsed, raised by one and saved back as
        // text.
        int totalBossCount = int.Parse((string)DatabaseManager.Instance.playerDataDictionary["TotalBossKilled"]);
        totalBossCount += 1;
        DatabaseManager.Instance.SaveValue("TotalBossKilled", totalBossCount.ToString());
    }

    IEnumerator BossDead()
    {
        yield return Yielders.Get(0f);
        // If the player plane is still moving, it is stopped and MovePlaneFaster is called before
        // the win screen.
        if (PlayerController.Instance.movePlane == true)
        {
            PlayerController.Instance.movePlane = false;
            PlayerController.Instance.MovePlaneFaster();
        }
        GameUIController.Instance.PlayerGameWin();
        // Deactivating the boss ends its collisions; the next OnEnable reloads its values and
        // resets isDead.
        gameObject.SetActive(false);
    }

}

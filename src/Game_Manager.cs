/*
 * Runs the game scene loop. Each frame it counts down a money timer and a monster timer, refreshes
 * the texts for the selected building, and handles the pause and quit keys. When the monster timer
 * runs out and no attack is under way, SendMonster picks one of three monsters at random.
 * monMovement then walks that monster in, holds it while it strikes once through ApplyDamage, and
 * walks it back. Damage falls first on the matching defence building and any excess on the city;
 * when city health reaches zero, Death switches Update to the death screen. BuildButton,
 * RepairButton and UpgradeButton act on the building last clicked and are called from
 * soundManagerGameScene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Game_Manager : MonoBehaviour {
    /// <summary>
    /// Set in Start only while still null; Building.OnMouseDown reaches the manager through it.
    /// </summary>
    public static Game_Manager instance;
    public int Money = 100;
    /// <summary>
    /// Seconds that TimerTillMonster and TimerTillMoney are reset to each time they run out.
    /// </summary>
    public int MonsterSpawnDelay;
    public int MoneyDelay;
    public int MoneyIncreaseAmount = 1;
    public float TimerTillMoney;
    public float TimerTillMonster;
    /// <summary>
    /// Fraction of the current payout added to it after each hit, truncated to an int in
    /// ApplyDamage.
    /// </summary>
    public float MoneyIncreaseMultiplier;
    public int AttackSurvived;

    [Header("City and Walls")]
    public Building CityBuilding, SoundBuilding, SeismicBuilding, TidalBuilding;

    [Header("Monsters")]
    public GameObject MonsterRightObj, MonsterLeftObj, MonsterTopObj;
    /// <summary>
    /// Looked up from the three objects in Start; SendMonster, monMovement and ApplyDamage all use
    /// them.
    /// </summary>
    public Monster MonsterRight, MonsterLeft, MonsterTop;
    /// <summary>
    /// Base damage for the next hit. After each hit it is scaled by DamageMultiplier and copied
    /// onto all three monsters.
    /// </summary>
    public int MonsterDamage;
    public float DamageMultiplier;
    
    [Header("Texts")]
    public Text BuildingNameText;
    public Text BuildCostText, RepairCostText, UpgradeCostText, HealthText, AttacksSurvivedText, MoneyAddedText, MonsterTimerText;
    public Text MoneyText, DeathText;
    
    soundManagerGameScene sound;

    /// <summary>
    /// Dead stops the game loop. MonsterAttack is true while a monster is out. Attacked marks that
    /// the current attack has already struck, so ApplyDamage runs once per attack.
    /// </summary>
    bool Dead = false, MonsterAttack, Attacked;
    public bool GamePaused;
    /// <summary>
    /// Set when the top monster strikes; LaunchSound clears it once the effect reaches its end
    /// point.
    /// </summary>
    private bool soundLaunch;
    public GameObject PausePanel;
    Building CurrentlySelectedBuilding;
    /// <summary>
    /// Seconds a monster stands at its target. The hit lands partway down, and the timer goes back
    /// to 2 when the monster is home.
    /// </summary>
    float MonAttackingTimer = 2f;
    /// <summary>
    /// Type of the current attack, set by SendMonster and read by monMovement and ApplyDamage.
    /// </summary>
    Monster.MonsterTypes mon;

    // Use this for initialization
    void Start()
    {
        DeathText.gameObject.SetActive(false);
        PausePanel.SetActive(false);
        // Gives Update a building to show from the first frame, before anything is clicked.
        CurrentlySelectedBuilding = CityBuilding;
        if (instance == null)
        {
            instance = this;
        }
        sound = FindObjectOfType<soundManagerGameScene>();
        MoneyText.text = Money.ToString();
        // The "+n" payout text starts hidden; each payout shows it and fades it out.
        MoneyAddedText.canvasRenderer.SetAlpha(0.0f);
        TimerTillMonster = MonsterSpawnDelay;
        TimerTillMoney = MoneyDelay;
        MonsterLeft = MonsterLeftObj.GetComponent<Monster>();
        MonsterRight = MonsterRightObj.GetComponent<Monster>();
        MonsterTop = MonsterTopObj.GetComponent<Monster>();
    }

    // Update is called once per frame
    void Update()
    {
        // Once Dead is set, timers, attacks and building texts all stop; only the death screen and
        // the keys below still run.
        if (!Dead)
        {
            if (MonsterAttack)
            {
                // Moves the chosen monster one step per frame until monMovement clears
                // MonsterAttack.
                monMovement();
            }
            if (soundLaunch)
            {
                LaunchSound();
            }
            // Timers use scaled time, so they stand still while the pause sets timeScale to 0.
            TimerTillMonster -= Time.deltaTime;
            TimerTillMoney -= Time.deltaTime;
            BuildingNameText.text = CurrentlySelectedBuilding.name;

            if (CurrentlySelectedBuilding.Level > 0)
            {
                HealthText.text = CurrentlySelectedBuilding.CurHealth + "/" + CurrentlySelectedBuilding.MaxHealth.ToString();
            }
            else
            {
                HealthText.text = "";
            }

            if (CurrentlySelectedBuilding.Level == 0)
            {
                BuildCostText.text = CurrentlySelectedBuilding.InitalCost.ToString();
                RepairCostText.text = "";
            }
            else
            {
                BuildCostText.text = "";
                // Repair cost is missing health times RepairCostMultiplier, rounded up. For
                // example, 40/50 health with multiplier 1.5 gives ceil(15) = 15. It is stored on
                // the building so RepairButton charges this figure.
                CurrentlySelectedBuilding.CurrentRepairCost = Mathf.CeilToInt(CurrentlySelectedBuilding.RepairCostMultiplier*(CurrentlySelectedBuilding.MaxHealth - CurrentlySelectedBuilding.CurHealth));
                RepairCostText.text = CurrentlySelectedBuilding.CurrentRepairCost.ToString();
            }

            // Level 3 is the top level, so no upgrade cost is shown there.
            if (CurrentlySelectedBuilding.Level < 3)
            {
                UpgradeCostText.text = CurrentlySelectedBuilding.UpgradeCost.ToString();
            }
            else
            {
                UpgradeCostText.text = "";
            }

            // Each payout adds the current amount, restarts the timer and flashes "+n", fading it
            // over 3 seconds.
            if (TimerTillMoney < 0)
            {
                Money += MoneyIncreaseAmount;
                TimerTillMoney = MoneyDelay;
                MoneyText.text = Money.ToString();
                MoneyAddedText.text = "+" + MoneyIncreaseAmount.ToString();
                MoneyAddedText.canvasRenderer.SetAlpha(1f);
                MoneyAddedText.CrossFadeAlpha(0f, 3f, false);
            }

            if (TimerTillMonster < 0)
            {
                // No new attack starts while an earlier one is still moving; the timer starts
                // again all the same.
                if (!MonsterAttack)
                {
                    SendMonster();
                }
                TimerTillMonster = MonsterSpawnDelay;
            }
            // Shows the seconds left modulo 60, rounded, with a leading zero below 10. For
            // example, 7.4 gives "07" and 65.2 gives "05".
            float sec = Mathf.RoundToInt(TimerTillMonster % 60);
            if (sec < 10)
            {
                MonsterTimerText.text = "0" + sec.ToString();
            }
            else
                MonsterTimerText.text = sec.ToString();
        }
        else
        {
            // Color.Lerp clamps t to 1, so the death text jumps to a new random colour each frame.
            DeathText.color = Color.Lerp(DeathText.color, Random.ColorHSV(), 2f);
            MonsterLeftObj.transform.position = new Vector3(-10, 0);
            MonsterLeftObj.transform.localScale = new Vector3(10, 10);
            if (Input.GetMouseButtonUp(0))
            {
                // A click on the death screen reloads the scene at build index 1.
                SceneManager.LoadScene(1);
            }
        }

        // Escape toggles the pause panel and timeScale; Q quits only while paused.
        if (Input.GetKeyUp(KeyCode.Escape) && GamePaused == false)
        {
            PausePanel.SetActive(true);
            Time.timeScale = 0;
            GamePaused = true;
        }
        else if (Input.GetKeyUp(KeyCode.Escape) && GamePaused == true)
        {
            PausePanel.SetActive(false);
            Time.timeScale = 1;
            GamePaused = false;
        }
        else if (Input.GetKeyUp(KeyCode.Q) && GamePaused == true)
        {
            Application.Quit();
        }
    }
    /// <summary>
    /// Random.Range with ints excludes the upper bound, so the cases cover 0 (left), 1 (right) and
    /// 2 (top). The attack type comes from that monster's MyMonsterType, and monMovement picks the
    /// object to move from the type: Seismic moves the left monster, Tidal the right one and Sound
    /// the top one. The siren plays on every call.
    /// </summary>
    private void SendMonster()
    {
        switch (Random.Range(0, 3))
        {
            case 1:
                mon = MonsterRight.MyMonsterType;
                MonsterAttack = true;
                break;
            case 0:
                mon = MonsterLeft.MyMonsterType;
                MonsterAttack = true;
                break;
            case 2:
                mon = MonsterTop.MyMonsterType;
                MonsterAttack = true;
                break;
        }
        sound.playSirenSound();
    }
    public void UpdateBottomMenu(Building caller)
    {
        // Only changes the selection; Update redraws the texts for it on the next frame.
        CurrentlySelectedBuilding = caller;
    }

    public void UpgradeButton()
    {
        // A building must have enough money behind it, full health and level 1 or 2 to upgrade. A
        // level 0 building has to be built first, and a damaged one repaired first.
        if (CurrentlySelectedBuilding.UpgradeCost <= Money && CurrentlySelectedBuilding.CurHealth == CurrentlySelectedBuilding.MaxHealth && CurrentlySelectedBuilding.Level > 0 && CurrentlySelectedBuilding.Level < 3)
        {
            // The charge is the cost before the upgrade; the shown cost is the raised one for the
            // next step.
            Money -= CurrentlySelectedBuilding.UpgradeCost;
            CurrentlySelectedBuilding.UpgradeBuilding();
            BuildCostText.text = "";
            UpgradeCostText.text = CurrentlySelectedBuilding.UpgradeCost.ToString();
            MoneyText.text = Money.ToString();
        }


    }

    public void RepairButton()
    {
        // Charges the cost last worked out in Update, so it is only current for the building on
        // screen; Update works it out only for a built building, so only that is repaired.
        if (CurrentlySelectedBuilding.CurrentRepairCost <= Money && CurrentlySelectedBuilding.MaxHealth != CurrentlySelectedBuilding.CurHealth && CurrentlySelectedBuilding.Level > 0)
        {
            Money -= CurrentlySelectedBuilding.CurrentRepairCost;
            CurrentlySelectedBuilding.CurHealth = CurrentlySelectedBuilding.MaxHealth;
            // Shows "100%" right after a repair until Update rewrites the text as current/max on
            // the next frame.
            HealthText.text = ((int)((float)CurrentlySelectedBuilding.CurHealth / CurrentlySelectedBuilding.MaxHealth * 100f)).ToString() + "%";
            MoneyText.text = Money.ToString();
        }
    }

    public void BuildButton()
    {
        // Building is only possible at level 0 and costs InitalCost.
        if (CurrentlySelectedBuilding.InitalCost <= Money && CurrentlySelectedBuilding.Level == 0)
        {
            Money -= CurrentlySelectedBuilding.InitalCost;
            MoneyText.text = Money.ToString();
            // Health is filled before UpgradeBuilding. The step from level 0 leaves MaxHealth
            // unchanged, so the building starts level 1 at full health.
            CurrentlySelectedBuilding.CurHealth = CurrentlySelectedBuilding.MaxHealth;
            HealthText.text = ((int)((float)CurrentlySelectedBuilding.CurHealth / CurrentlySelectedBuilding.MaxHealth * 100f)).ToString() + "%";
            // Also scales UpgradeCost, so the shown figure is the price of the next step.
            CurrentlySelectedBuilding.UpgradeBuilding();
            UpgradeCostText.text = CurrentlySelectedBuilding.UpgradeCost.ToString();
        }
    }

    /// <summary>
    /// Each monster type runs the same phases, chosen by distance and MonAttackingTimer. First it
    /// walks toward its target until within the set distance. Then it stands while the timer runs
    /// from 2 down to 0, striking once as the timer passes a threshold. Next it walks back at
    /// double speed until within 2 units of its home point. Finally it clears MonsterAttack and
    /// resets the timer and Attacked for the next attack.
    /// </summary>
    private void monMovement()
    {
        if (mon == Monster.MonsterTypes.Seismic)
        {
            if ((Vector2.Distance(MonsterLeftObj.transform.position, new Vector2(0, 1.7f)) > 8) && MonAttackingTimer > 0)
            {
                MonsterLeft.GetComponent<Animator>().SetBool("attack", false);
                MonsterLeft.GetComponent<Animator>().SetBool("moving", true);
                MonsterLeftObj.transform.Translate(new Vector3(1, 0, 0) * Time.deltaTime);
            }
            else if (MonAttackingTimer > 0)
            {
                MonAttackingTimer -= Time.deltaTime;
                MonsterLeft.GetComponent<Animator>().SetBool("moving", false);
                // The seismic hit lands after about half a second of standing, when the timer
                // drops below 1.51. Tidal and sound wait about one second (below 1.01). Attacked,
                // set in ApplyDamage, keeps the hit from repeating.
                if (MonAttackingTimer < 1.51 && !Attacked)
                {
                    MonsterLeft.GetComponent<Animator>().SetBool("attack", true);
                    ApplyDamage();
                }
            }
            else if (Vector2.Distance(MonsterLeftObj.transform.position, new Vector2(-14f, 0)) > 2)
            {
                MonsterLeft.GetComponent<Animator>().SetBool("moving", false);
                MonsterLeftObj.transform.Translate(new Vector3(-1, 0, 0) * Time.deltaTime * 2);
            }
            else
            {
                MonsterAttack = false;
                MonAttackingTimer = 2;
                Attacked = false;
            }
        }
        if (mon == Monster.MonsterTypes.Tidal)
        {
            if (Vector2.Distance(MonsterRightObj.transform.position, new Vector2(0, -2)) > 8.5 && MonAttackingTimer > 0)
            {
                MonsterRight.GetComponent<Animator>().SetBool("attack", false);
                MonsterRight.GetComponent<Animator>().SetBool("moving", true);
                MonsterRightObj.transform.Translate(new Vector3(-1, 0, 0) * Time.deltaTime);
            }
            else if (MonAttackingTimer > 0)
            {
                MonAttackingTimer -= Time.deltaTime;
                MonsterRight.GetComponent<Animator>().SetBool("moving", false);
                if (MonAttackingTimer < 1.01 && !Attacked)
                {
                    MonsterRight.GetComponent<Animator>().SetBool("attack", true);
                    ApplyDamage();
                }
            }
            else if (Vector2.Distance(MonsterRightObj.transform.position, new Vector2(14f, -2)) > 2)
            {
                MonsterRight.GetComponent<Animator>().SetBool("moving", false);
                MonsterRight.GetComponent<Animator>().SetBool("attack", false);
                MonsterRightObj.transform.Translate(new Vector3(1, 0, 0) * Time.deltaTime * 2);
            }
            else
            {
                MonsterAttack = false;
                MonAttackingTimer = 2;
                Attacked = false;
            }
        }
        // The top monster moves straight down and back with no animator flags. Its strike plays
        // its effect through playAttack(3) and starts LaunchSound.
        if (mon == Monster.MonsterTypes.Sound)
        {
            if (Vector2.Distance(MonsterTopObj.transform.position, new Vector2(0.3f, 0)) > 2.84 && MonAttackingTimer > 0)
            {
                MonsterTopObj.transform.Translate(new Vector3(0, -1, 0) * Time.deltaTime);
            }
            else if (MonAttackingTimer > 0)
            {
                MonAttackingTimer -= Time.deltaTime;
                if (MonAttackingTimer < 1.01 && !Attacked)
                {
                    ApplyDamage();
                    MonsterTop.playAttack(3);
                    soundLaunch = true;
                }
            }
            else if(Vector2.Distance(MonsterTopObj.transform.position, new Vector2(0, 9)) > 2)
            {
                MonsterTopObj.transform.Translate(new Vector3(0, 1, 0) * Time.deltaTime * 2);
            }
            else
            {
                MonsterAttack = false;
                MonAttackingTimer = 2;
                Attacked = false;
            }
        }
    }

    /// <summary>
    /// Moves the sound effect down until it is within 0.3 of (0.3, -2.6). It then puts the effect
    /// back at (0.3, 2.5) with its base animation and sprite and clears soundLaunch. The Vector2
    /// distance ignores z.
    /// </summary>
    private void LaunchSound()
    {
        if(Vector2.Distance(MonsterTop.sound.transform.position, new Vector3(0.3f, -2.6f, -0.2f)) > 0.3)
        {
            MonsterTop.sound.transform.Translate(new Vector3(0f, -1f, 0f) * Time.deltaTime);

            // With the sound wall built, the effect switches to its base look as it passes within
            // 0.3 of (0.3, 0).
            if (SoundBuilding.Level > 0)
            {
                if (Vector2.Distance(MonsterTop.sound.transform.position, new Vector3(0.3f, 0, -0.2f)) < 0.3)
                {
                    MonsterTop.sound.anim.Play("base");
                    MonsterTop.sound.render.sprite = MonsterTop.sound.Sprite;
                }
            }

            
        }
        else
        {
            MonsterTop.sound.anim.Play("base");
            MonsterTop.sound.render.sprite = MonsterTop.sound.Sprite;
            MonsterTop.sound.transform.position = new Vector3(0.3f, 2.5f, -0.2f);
            soundLaunch = false;
        }
    }

    /// <summary>
    /// The building's DefType must match the attack, or no health is lost. With a match, damage up
    /// to the building's current health comes off it. Any excess comes off the city and leaves the
    /// building at 0. For example, damage 30 against health 20 leaves the wall at 0 and takes 10
    /// from the city. The excess is written into the monster's Damage but replaced by the copy
    /// below.
    /// </summary>
    private void ApplyDamage()
    {
        Debug.Log("applying damage:" + MonsterDamage);
        switch (mon)
        {
            case Monster.MonsterTypes.Tidal:
                if (TidalBuilding.DefType == Building.DefenseType.Tidal)
                {
                    if (MonsterRight.Damage <= TidalBuilding.CurHealth)
                    {
                        TidalBuilding.CurHealth -= MonsterRight.Damage;
                    }
                    else
                    {
                        MonsterRight.Damage = MonsterRight.Damage - TidalBuilding.CurHealth;
                        CityBuilding.CurHealth = CityBuilding.CurHealth - MonsterRight.Damage;

                        TidalBuilding.CurHealth = 0;
                        if(CityBuilding.CurHealth <= 0)
                        {
                            Death();
                        }
                    }
                }
                break;
            case Monster.MonsterTypes.Seismic:
                if (SeismicBuilding.DefType == Building.DefenseType.Seismic)
                {
                    if (MonsterLeft.Damage <= SeismicBuilding.CurHealth)
                    {
                        SeismicBuilding.CurHealth -= MonsterLeft.Damage;
                    }
                    else
                    {
                        MonsterLeft.Damage = MonsterLeft.Damage - SeismicBuilding.CurHealth;
                        CityBuilding.CurHealth = CityBuilding.CurHealth - MonsterLeft.Damage;

                        SeismicBuilding.CurHealth = 0;
                        if (CityBuilding.CurHealth <= 0)
                        {
                            Death();
                        }
                    }
                }
                break;
            case Monster.MonsterTypes.Sound:
                sound.playSoundAttackeSound();
                if (SoundBuilding.DefType == Building.DefenseType.Sound)
                {
                    if (MonsterTop.Damage <= SoundBuilding.CurHealth)
                    {
                        SoundBuilding.CurHealth -= MonsterTop.Damage;
                    }
                    else
                    {
                        MonsterTop.Damage = MonsterTop.Damage - SoundBuilding.CurHealth;
                        CityBuilding.CurHealth = CityBuilding.CurHealth - MonsterTop.Damage;

                        SoundBuilding.CurHealth = 0;
                        if (CityBuilding.CurHealth <= 0)
                        {
                            Death();
                        }
                    }
                }
                break;
        }

        // Each hit grows the next one, e.g. 10 with multiplier 1.2 becomes 12.
        MonsterDamage = Mathf.CeilToInt(MonsterDamage * DamageMultiplier);
        MonsterLeft.Damage = MonsterDamage;
        MonsterRight.Damage = MonsterDamage;
        MonsterTop.Damage = MonsterDamage;
        // Counts every hit, including one that has just called Death.
        AttackSurvived++;
        AttacksSurvivedText.text = AttackSurvived.ToString();
        // Growth is truncated, e.g. amount 4 with multiplier 0.5 becomes 6, but amount 1 gains
        // (int)0.5 = 0 and stays 1.
        MoneyIncreaseAmount += (int)(MoneyIncreaseAmount * MoneyIncreaseMultiplier);
        Attacked = true;
    }

    private void Death()
    {
        // Update's death branch takes over from the next frame.
        Dead = true;
        DeathText.gameObject.SetActive(true);
        sound.playDeathMusic();
    }
}

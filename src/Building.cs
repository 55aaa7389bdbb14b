/*
 * Holds one wall's or the city's level, health and costs, and shows the sprite for its level.
 * Clicking it makes it the building that Game_Manager's buttons act on. UpgradeBuilding raises the
 * level up to 3 and scales the upgrade cost. Each frame, health at or below zero drops the
 * building back to level 0 with its starting upgrade cost. The object's name follows Names by
 * level.
 */
using UnityEngine;

public class Building : MonoBehaviour
{
    public BuildingType BldgType;
    public enum BuildingType
    {
        Wall, City
    }
    public DefenseType DefType;
    public enum DefenseType
    {
        Sound, Tidal, Seismic, City
    }
    public int Level;
    public int InitalCost;
    public int CurHealth;
    public int MaxHealth;
    public int CurrentRepairCost;
    public float RepairCostMultiplier;
    public int UpgradeCost;
    public float UpgradeMultiplier;

    private SpriteRenderer CurrSprite;
    public Sprite[] LevelSprites;

    /// <summary>
    /// Copy of UpgradeCost taken in Start and restored when the building is destroyed.
    /// </summary>
    private int levelZeroUpgradeCost;

    [Header("Names")]
    public string[] Names;
        
    private void OnMouseDown()
    {
        Game_Manager.instance.UpdateBottomMenu(this);
    }

    // Use this for initialization
    void Start() {
        CurrSprite = gameObject.GetComponent<SpriteRenderer>();
        // LevelSprites and Names are indexed by Level, so each needs entries 0 through 3.
        CurrSprite.sprite = LevelSprites[Level];
        levelZeroUpgradeCost = UpgradeCost;
    }

    // Update is called once per frame
    void Update()
    {
        if (CurHealth <= 0)
        {
            Level = 0;
            UpgradeCost = levelZeroUpgradeCost;
            CurrSprite.sprite = LevelSprites[Level];
        }
        name = Names[Level];
    }

    public void UpgradeBuilding()
    {
        if (Level < 3)
        {
            // The step from level 0 to 1 keeps MaxHealth; only later steps grow it, e.g. 10 times
            // 1.5 rounds up to 15, and refill health.
            if (Level > 0)
            {
                MaxHealth = Mathf.CeilToInt(MaxHealth*UpgradeMultiplier);
                CurHealth = MaxHealth;
            }
            Level++;
            CurrSprite.sprite = LevelSprites[Level];
            UpgradeCost = Mathf.CeilToInt(UpgradeCost * UpgradeMultiplier);
            
        }
    }
}

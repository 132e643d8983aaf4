/*
 * The shop. Each item holds the prices of one ability's levels. Initialize applies the bought
 * levels saved in PlayerPrefs to the player's abilities and hooks the buttons once. Buy charges
 * through GameManager and saves the new level.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The shop: each item buys the next level of one of the player's abilities.
/// </summary>
public class ShopController : MonoBehaviour
{
    [Serializable]
    public class Item
    {
        // The ability's class name.
        public string ability;
        // prices[i] is the price of level i + 1.
        public int[] prices;
        public Button button;
        public Text levelText;
    }

    public static ShopController Instance;

    public List<Item> items;

    /// <summary>
    /// Initialize may run more than once, and this flag keeps the buttons from getting a second Buy
    /// listener.
    /// </summary>
    private bool buttonsHooked;

    void Awake()
    {
        Instance = this;
    }

    static string LevelKey(string ability)
    {
        // Levels are saved per animal. For example, CURRENT_ANIMAL 2 and "EatAbility" give the key
        // "ability2_EatAbility".
        return "ability" + SaveManager.Instance.saveCell.CURRENT_ANIMAL + "_" + ability;
    }

    /// <summary>
    /// Gives the player's abilities their bought levels and hooks the item buttons.
    /// </summary>
    public void Initialize()
    {
        foreach (Ability ability in Player.Instance.abilities)
        {
            // The ability's current level is the default, so an ability with nothing saved keeps
            // its level, and UpdateLevel runs only on a change.
            int level = PlayerPrefs.GetInt(LevelKey(ability.GetType().Name), ability.level);
            if (level != ability.level)
            {
                ability.level = level;
                ability.UpdateLevel();
            }
        }
        foreach (Item item in items)
        {
            if (!buttonsHooked)
            {
                // Copying item into a local gives each listener its own item to buy.
                Item bought = item;
                item.button.onClick.AddListener(() => Buy(bought));
            }
            ShowLevel(item);
        }
        buttonsHooked = true;
    }

    Ability FindAbility(Item item)
    {
        return Player.Instance.abilities.Find(a => a.GetType().Name == item.ability);
    }

    void ShowLevel(Item item)
    {
        Ability ability = FindAbility(item);
        if (item.levelText != null && ability != null)
        {
            item.levelText.text = ability.level.ToString();
        }
    }

    public void Buy(Item item)
    {
        Ability ability = FindAbility(item);
        // The price of the next level is prices[level]: at level 0 it is prices[0]. Once the level
        // reaches prices.Length there is nothing left to buy. The level goes up only when
        // GameManager.Buy returns true.
        if (ability != null && ability.level < item.prices.Length
            && LANRIDOR.GameManager.Instance.Buy(item.prices[ability.level]))
        {
            ability.level++;
            PlayerPrefs.SetInt(LevelKey(item.ability), ability.level);
            ability.UpdateLevel();
            ShowLevel(item);
        }
    }
}

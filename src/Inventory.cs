using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class Inventory : MonoBehaviour
{

    public RectTransform UIPanel;
    public GameObject ItemLblPrefab;
    public GameObject BeadImgPrefab;
    public GameObject ElixirImgPrefab;

    private List<string> currItems;
    private GameObject player;
    private PlayerStatus stats;

    // Use this for initialization
    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        stats = player.GetComponent<PlayerStatus>();
        currItems = new List<string>();
        refreshUI();
    }

    public bool AddItem(string name)
    {
        // Names are unique in the list, so at most one of each item is held.
        if (currItems.Contains(name))
        {
            return false;    //you can only have one bead or one elixir, it wont let you collect more
        }
        currItems.Add(name);
        refreshUI();
        return true;
    }

    public bool RemItem(string name)
    {
        bool res = currItems.Remove(name);
        refreshUI();
        return res;
    }

    public bool RemItem(int slot)
    {
        // Slot indices beyond the held items fail without changing anything.
        if (currItems.Count <= slot)
        {
            return false;
        }
        string item = currItems[slot];
        if (item == "Elixir")
        {
            // Fullness is compared exactly to 100, so values like 99.9 still consume the elixir.
            if (stats.HP == 100 && stats.Mana == 100)
            {
                return false;    //don't consume elixir if you're full
            }
            stats.FillHP();
            stats.FillMana();
        }
        else
        {
            if (stats.Sheild == 100)
            {
                return false;    //don't use blue bead if the shield is full
            }
            stats.FillSheild();
        }
        currItems.Remove(currItems[slot]);

        refreshUI();
        return true;
    }

    private void refreshUI()
    {
        //game object panel used to display icons of item has been picked
        UIPanel.gameObject.SetActive(currItems.Count > 0);
        foreach (Transform t in UIPanel)
        {
            // Destroy is deferred, so old icons linger until frame end beside the new ones.
            Destroy(t.gameObject);
        }
        foreach (var i in currItems)
        {
            var go = Instantiate(i == "Elixir" ? ElixirImgPrefab : BeadImgPrefab);
            go.transform.SetParent(UIPanel, false);
        }
    }
}

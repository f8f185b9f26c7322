/*
 * Keeps one static list of collected items shared by every Item; each pickup is added once,
 * hidden, and removed again when destroyed.
 */
using System.Collections.Generic;
using UnityEngine;

public class Item : MonoBehaviour
{
    public string itemName = "item";

    public static List<Item> collectedItems = new List<Item>();

    public void CollectItem()
    {
        if (!collectedItems.Contains(this))
        {
            collectedItems.Add(this);
        }
        gameObject.SetActive(false);
    }

    void OnDestroy()
    {
        collectedItems.Remove(this);
    }
}

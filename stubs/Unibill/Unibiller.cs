// Stand-in for the Unibill billing plugin (package not available here).
// Billing is not rebuilt: no purchase is ever paid; only a test's own call completes one.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using Unibill;
using Unibill.Impl;
using UnityEngine;

namespace Unibill
{
    /// <summary>
    /// One item of the inventory.
    /// </summary>
    public class PurchasableItem
    {
        public PurchasableItem(string id, string name)
        {
            Id = id;
            this.name = name;
        }

        public string Id { get; private set; }

        public string name { get; private set; }
    }

    /// <summary>
    /// A completed purchase.
    /// </summary>
    public class PurchaseEvent
    {
        public PurchaseEvent(PurchasableItem purchasedItem)
        {
            PurchasedItem = purchasedItem;
        }

        public PurchasableItem PurchasedItem { get; private set; }
    }
}

namespace Unibill.Impl
{
    public enum UnibillState { SUCCESS, CRITICAL_ERROR }
}

/// <summary>
/// The billing front. Initialise reads the inventory, a JSON list of items with "id" and "name",
/// from the text resource "unibillInventory.json". Every purchase answers unpaid: on the next
/// frame it raises onPurchaseCancelled. CompletePurchaseForTest is the only way to complete one.
/// </summary>
public static class Unibiller
{
    private static readonly List<PurchasableItem> items = new List<PurchasableItem>();
    private static readonly Dictionary<string, int> purchaseCounts = new Dictionary<string, int>();

    public static event Action<UnibillState> onBillerReady;
    public static event Action<bool> onTransactionsRestored;
    public static event Action<PurchasableItem> onPurchaseCancelled;
    public static event Action<PurchasableItem> onPurchaseFailed;
    public static event Action<PurchaseEvent> onPurchaseCompleteEvent;

    /// <summary>Reads the inventory and reports to onBillerReady; runtimeProducts is not supported.</summary>
    public static void Initialise(object runtimeProducts)
    {
        items.Clear();
        TextAsset inventory = Resources.Load<TextAsset>("unibillInventory.json");
        if (inventory == null)
        {
            Debug.LogError("Unibiller: no unibillInventory.json resource");
            Raise(onBillerReady, UnibillState.CRITICAL_ERROR);
            return;
        }

        foreach (JObject item in ((JContainer)JToken.Parse(inventory.text)).DescendantsAndSelf().OfType<JObject>().Where(item => item["id"] != null))
        {
            items.Add(new PurchasableItem((string)item["id"], (string)(item["name"] ?? item["id"])));
        }

        Raise(onBillerReady, UnibillState.SUCCESS);
    }

    /// <summary>Nobody pays here: on the next frame the purchase is cancelled.</summary>
    public static void initiatePurchase(string productId, string developerPayload)
    {
        PurchasableItem item = Find(productId);
        NextFrameRunner.Later(() => Raise(onPurchaseCancelled, item));
    }

    /// <summary>How often the item was purchased since the program started.</summary>
    public static int GetPurchaseCount(PurchasableItem item)
    {
        int count;
        purchaseCounts.TryGetValue(item.Id, out count);
        return count;
    }

    /// <summary>For tests only: completes a purchase of the item at once, as a paid one would.</summary>
    public static void CompletePurchaseForTest(string productId)
    {
        PurchasableItem item = Find(productId);
        purchaseCounts[item.Id] = GetPurchaseCount(item) + 1;
        Raise(onPurchaseCompleteEvent, new PurchaseEvent(item));
    }

    private static PurchasableItem Find(string productId)
    {
        return items.FirstOrDefault(item => item.Id == productId) ?? new PurchasableItem(productId, productId);
    }

    private static void Raise<T>(Action<T> handler, T argument)
    {
        if (handler != null)
        {
            handler(argument);
        }
    }
}

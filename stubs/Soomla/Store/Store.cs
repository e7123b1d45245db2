// Stand-in for the Soomla store SDK (billing), which can't be had here: the catalogue classes keep
// what the game gives them, and the inventory answers unpaid. Only a test's own call gives an item.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Soomla.Store
{
	public interface IStoreAssets
	{
		int GetVersion();
		VirtualCurrency[] GetCurrencies();
		VirtualGood[] GetGoods();
		VirtualCurrencyPack[] GetCurrencyPacks();
		VirtualCategory[] GetCategories();
	}

	public class MarketItem
	{
		public enum Consumable { NONCONSUMABLE, CONSUMABLE, SUBSCRIPTION }
		public string ProductId;
		public Consumable consumable;
		public double Price;

		public MarketItem(string productId, Consumable consumable, double price)
		{
			ProductId = productId;
			this.consumable = consumable;
			Price = price;
		}
	}

	public class PurchaseWithMarket
	{
		public MarketItem MarketItem;
		public PurchaseWithMarket(MarketItem marketItem) { MarketItem = marketItem; }
	}

	public abstract class VirtualGood
	{
		public string Name, Description, ItemId;
		public PurchaseWithMarket PurchaseType;
	}

	/// <summary>A good bought once and kept for ever.</summary>
	public class LifetimeVG : VirtualGood
	{
		public LifetimeVG(string name, string description, string itemId, PurchaseWithMarket purchaseType)
		{
			Name = name;
			Description = description;
			ItemId = itemId;
			PurchaseType = purchaseType;
		}
	}

	public class VirtualCurrency { }
	public class VirtualCurrencyPack { }
	public class VirtualCategory { }

	public static class SoomlaStore
	{
		public static IStoreAssets Assets { get; private set; }
		public static void Initialize(IStoreAssets storeAssets) { Assets = storeAssets; }
	}

	public static class StoreInventory
	{
		static readonly Dictionary<string, int> balances = new Dictionary<string, int>();

		/// <summary>How many of a catalogued good are owned: none, unless a test's own call gave some.</summary>
		public static int GetItemBalance(string itemId)
		{
			int balance;
			balances.TryGetValue(Find(itemId).ItemId, out balance);
			return balance;
		}

		public static void GiveItem(string itemId, int amount)
		{
			balances[Find(itemId).ItemId] = GetItemBalance(itemId) + amount;
		}

		public static void TakeItem(string itemId, int amount)
		{
			GiveItem(itemId, -amount);
		}

		static VirtualGood Find(string itemId)
		{
			VirtualGood good = SoomlaStore.Assets == null ? null : SoomlaStore.Assets.GetGoods().FirstOrDefault(g => g.ItemId == itemId);
			if(good == null) throw new InvalidOperationException("the store has no item " + itemId);
			return good;
		}
	}
}

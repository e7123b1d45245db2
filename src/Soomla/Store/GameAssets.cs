/*
 * Defines the store catalogue: one nonconsumable lifetime good sold through the market for 0.99,
 * and no currencies, packs or categories.
 */
namespace Soomla.Store {

    public class GameAssets : IStoreAssets {
		public const string NO_ADS_PRODUCT_ID = "no_ads";

		/// <summary>
		/// NO_ADS_PRODUCT_ID is the market product id, while "no_ads_id" is the item id whose
		/// balance UnityAdsManager checks.
		/// </summary>
		public static LifetimeVG NO_ADS = new LifetimeVG("Remove ads", "Remove  ads forever", "no_ads_id", new PurchaseWithMarket(new MarketItem(NO_ADS_PRODUCT_ID, MarketItem.Consumable.NONCONSUMABLE, 0.99)));


        public int GetVersion() {
            return 0;
        }

        public VirtualCurrency[] GetCurrencies() {
            return new VirtualCurrency[]{};
        }

        public VirtualGood[] GetGoods() {
			return new VirtualGood[]{NO_ADS};
        }

        public VirtualCurrencyPack[] GetCurrencyPacks() {
            return new VirtualCurrencyPack[]{};
        }

        public VirtualCategory[] GetCategories() {
            return new VirtualCategory[]{};
        }
    }
}

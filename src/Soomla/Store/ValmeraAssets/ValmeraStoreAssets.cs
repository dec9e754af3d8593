namespace Soomla.Store.ValmeraAssets
{
    /// <summary>
    /// The game's store catalog, handed to SoomlaStore.Initialize by InstallSoomla. Goods are paid
    /// in gold, gold packs in gems, gem packs with real money. InterstitialAdShow and OSChecker are
    /// config items read by MenuScreen through their descriptions; they are not sold.
    /// </summary>
    public class ValmeraStoreAssets : IStoreAssets
    {
        public const string GOLD_ID = "game_currency_id";
        public const string GEM_ID = "game_gem_id";

        public VirtualCurrency[] GetCurrencies()
        {
            return new VirtualCurrency[] {
                new VirtualCurrency("Gold", "Earned by scoring penalty goals", GOLD_ID),
                new VirtualCurrency("Gem", "Bought in the store", GEM_ID)
            };
        }

        public VirtualGood[] GetGoods()
        {
            return new VirtualGood[] {
                // A penalty goal pays 7 to 11 gold, so one goal buys one more life.
                new SingleUseVG("More Life", "Get up and keep running after a fall", "MoreLife", Gold(7)),
                new SingleUseVG("More HP", "Start the run with one more heart", "MoreHP", Gold(5)),
                new SingleUseVG("Spring", "A spring for higher jumps", "SpringItem", Gold(20)),
                // Session death counts at which MenuScreen shows an interstitial, split on "-".
                new SingleUseVG("Interstitial Ad Show", "3-6-9-12-15", "InterstitialAdShow", Gold(0)),
                // Shown on the menu as "RenneNo-" + description.
                new SingleUseVG("OS Checker", "1", "OSChecker", Gold(0)),
                new LifetimeVG("Rookie", "The starting player", "Character0", Gold(0)),
                new LifetimeVG("Striker", "A fast striker", "Character1", Gold(100)),
                new LifetimeVG("Captain", "The team captain", "Character2", Gold(200)),
                new LifetimeVG("Classic Ball", "The standard ball", "Ball0", Gold(0)),
                new LifetimeVG("Big Ball", "A bigger ball", "Ball1", Gold(50)),
                new LifetimeVG("Huge Ball", "An even bigger ball", "Ball2", Gold(100)),
                new LifetimeVG("Giant Ball", "The biggest ball", "Ball3", Gold(150))
            };
        }

        public VirtualCurrencyPack[] GetCurrencyPacks()
        {
            return new VirtualCurrencyPack[] {
                new VirtualCurrencyPack("100 Gold", "100 gold for 10 gems", "gold_pack_100", 100, GOLD_ID, new PurchaseWithVirtualItem(GEM_ID, 10)),
                new VirtualCurrencyPack("10 Gems", "10 gems", "gem_pack_10", 10, GEM_ID, new PurchaseWithMarket("gem_pack_10", 0.99))
            };
        }

        private static PurchaseWithVirtualItem Gold(int amount)
        {
            return new PurchaseWithVirtualItem(GOLD_ID, amount);
        }
    }
}

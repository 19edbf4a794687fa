/*
 * Serializable per-level name, buy and sell prices, damage and range values.
 */
using System;

namespace Valvalin
{

    [Serializable]
    public class MineDronLevelInfo
    {
        public string Name;
        public int BuyPrice;
        public int SellPrice;

        public float Damage;
        public float Range;
    }

}

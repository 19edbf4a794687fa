/*
 * Upgrade node states, saved and read through ProgressManager by UIUpgradeButtonController.
 */
using System;

namespace Valvalin
{
    [Serializable()]
    public enum UpgradeStates { Locked, Available, Sold }
}

/*
 * Serializable fractional modifiers that are applied to a freeze level's frost factor and range.
 */
using System;
using UnityEngine;

namespace Valvalin
{
	[Serializable]
	public class FreezeTowerUpgrade
	{
		public string UpgradeName;
		public float FrostFactor;
		public float Range;
	}
}

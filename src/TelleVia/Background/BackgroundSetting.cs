/*
 * Describes a background with three layers (deep sky, sky and ground): an enum that picks each
 * layer's prefab, plus an appearance and a position for each layer. IsSameType compares only the
 * three prefab choices, while HasDifferentAppearence and CopyAppearenceFrom work on the other six
 * fields, so a change of prefab can be told apart from a change of appearance alone.
 */
using System;
using EVRERA.Renderers;
using UnityEngine;

namespace TelleVia.Background
{
    /// <summary>
    /// Which prefab each background layer loads (its type), and the appearance and position each
    /// one gets.
    /// </summary>
    [Serializable]
    public class BackgroundSetting
    {
        /// <summary>
        /// Each layer defaults to empty, so a new setting loads no prefab.
        /// </summary>
        public DeepSkyName deepSky = DeepSkyName.empty;
        public GroundName ground = GroundName.empty;
        public SkyName sky = SkyName.empty;

        public CustomAppearance deepSkyAppear = new CustomAppearance();
        public CustomAppearance skyAppear = new CustomAppearance();
        public CustomAppearance groundAppear = new CustomAppearance();

        public Vector3 deepSkyPosition;
        public Vector3 skyPosition;
        public Vector3 groundPosition;

        public bool IsSameType(BackgroundSetting other)
        {
            return deepSky == other.deepSky && ground == other.ground && sky == other.sky;
        }

        /// <summary>
        /// The appearance is everything but the prefab choice: the three appearances and positions.
        /// </summary>
        public bool HasDifferentAppearence(BackgroundSetting other)
        {
            // Unity's Vector3 != treats nearly equal positions as equal, so tiny position drifts
            // do not count as a different appearance.
            return !deepSkyAppear.Equals(other.deepSkyAppear) || !skyAppear.Equals(other.skyAppear) || !groundAppear.Equals(other.groundAppear)
                || deepSkyPosition != other.deepSkyPosition || skyPosition != other.skyPosition || groundPosition != other.groundPosition;
        }

        public void CopyAppearenceFrom(BackgroundSetting other)
        {
            // The prefab choices are left unchanged, so IsSameType gives the same answer after the
            // copy as before it.
            deepSkyAppear = other.deepSkyAppear;
            skyAppear = other.skyAppear;
            groundAppear = other.groundAppear;

            deepSkyPosition = other.deepSkyPosition;
            skyPosition = other.skyPosition;
            groundPosition = other.groundPosition;
        }
    }
}

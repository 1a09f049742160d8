/*
 * Builds a scene background from up to three prefab layers (deep sky, ground, sky), each chosen by
 * an enum in setting, loaded from Resources and parented under this object. Awake runs
 * Awake_Managed, which moves the loader to the origin, instantiates each non-empty layer into the
 * private Loaded holder, then positions each layer and applies its CustomAppearance to the child
 * sprites. The ManagedLoad overrides compare and copy only the setting's appearance.
 * ApplyCustomProperties reapplies appearance and position to the layers already loaded without
 * loading them again.
 */
using EVRERA.Optimizations.GameObjects;
using EVRERA.Renderers;
using UnityEngine;
using System.Collections.Generic;
using System;


public class BackgroundLoader : ManagedLoad<BackgroundLoader>
{
    public TelleVia.Background.BackgroundSetting setting = new TelleVia.Background.BackgroundSetting();
    public List<string> keepInLevels = new List<string>();
    private HashSet<string> _keepInLevels = new HashSet<string>();

    private Loaded loaded = new Loaded();

    public BackgroundLoader()
    {

    }

    public override void Awake_Managed()
    {
        base.gameObject.transform.position = new Vector3(0.0f, 0.0f, 0.0f);                
        LoadBackgroundObjects();
        ApplyCustomAppearenceInAllObjects();        
    }

    public override void ApplyCustomProperties()
    {
        ApplyCustomAppearenceInAllObjects();
    }

    public override bool IsTheSameType(BackgroundLoader other)
    {
        return this.setting.IsSameType(other.setting);
    }

    public override bool HasDifferences(BackgroundLoader other)
    {
        return this.setting.HasDifferentAppearence(other.setting);
    }

    public override void CopyPropertiesFrom(BackgroundLoader other)
    {
        this.setting.CopyAppearenceFrom(other.setting);
    }

    void Awake()
    {
        Awake_Managed();
    }

    private void LoadBackgroundObjects()
    {
        // An enum value of empty skips the layer, so its Loaded field stays null and
        // _ApplyCustomAppearence later ignores it.
        if (TelleVia.Background.DeepSkyName.empty != setting.deepSky)
        {
            loaded.deepSky = LoadObject(TelleVia.Background.PathTo.DeepSkyPrefabs, setting.deepSky.ToString(), "deepSky");
        }

        if (TelleVia.Background.GroundName.empty != setting.ground)
        {
            loaded.ground = LoadObject(TelleVia.Background.PathTo.GroundPrefabs, setting.ground.ToString(), "ground");
        }

        if (TelleVia.Background.SkyName.empty != setting.sky)
        {
            loaded.sky = LoadObject(TelleVia.Background.PathTo.SkyPrefabs, setting.sky.ToString(), "sky");
        }
    }

    private GameObject LoadObject(string prefabPath, string prefabName, string prefixName)
    {
        GameObject retObject = null;
        try
        {
            // The Resources path is the layer's prefix followed directly by the enum value's name,
            // with no separator added here, so any separator has to be part of the prefix.
            string fullName = string.Format("{0}{1}", prefabPath, prefabName);
            // If Resources.Load finds nothing, Instantiate throws; the catch turns that into a
            // null layer, so one missing prefab does not stop the other layers from loading.
            retObject = (GameObject)Instantiate(Resources.Load(fullName, typeof(GameObject)));
            retObject.name = prefixName;
            // worldPositionStays is true, so the prefab keeps its world position when parented;
            // _ApplyCustomAppearence then sets the position explicitly.
            retObject.transform.SetParent(this.transform, true);
        }
        catch (Exception)
        {
            retObject = null;
        }

        return retObject;
    }

    /// <summary>
    /// Safe to call again at any time: each layer that failed or was skipped is null and is passed
    /// over.
    /// </summary>
    private void ApplyCustomAppearenceInAllObjects()
    {
        _ApplyCustomAppearence(loaded.deepSky, setting.deepSkyAppear, setting.deepSkyPosition);        
        _ApplyCustomAppearence(loaded.sky, setting.skyAppear, setting.skyPosition);
        _ApplyCustomAppearence(loaded.ground, setting.groundAppear, setting.groundPosition);
    }

    private void _ApplyCustomAppearence(GameObject obj, CustomAppearance appear, Vector3 setPosition)
    {
        if (null != obj)
        {
            Vector3 pos =new Vector3( setPosition.x, setPosition.y, setPosition.z);
            obj.transform.position = pos;
            Sprites.ApplyInChildren(obj, appear);
        }
    }

    private class Loaded
    {
        public GameObject sky;
        public GameObject ground;
        public GameObject deepSky;
    };	
}

/*
 * Places prefab decorations on each panel of a ParalaxPlan. Whenever a panel is laid out or
 * wrapped, its old decorations are destroyed and new ones are placed at the slot positions listed
 * for the current ActiveSprite. A slot may stay empty according to emptyDecorationChance;
 * otherwise it gets a fixed prefab configured for that sprite and slot, or a weighted random pick
 * from DecPrefab. DecObjects keeps one list per panel, so that wraps and Release can destroy what
 * was spawned.
 */
using UnityEngine;
using System.Collections.Generic;

public class ParalaxPlanDecorated : ParalaxPlan {

	public GameObject[] DecPrefab;
	public float[] DecWeights;
	/// <summary>
	/// Running weight totals, built by PickDecoration on first use and rebuilt when the length of
	/// DecPrefab changes.
	/// </summary>
	private float[] DecLookups;
	[Range(0.0f,1.0f)]public float emptyDecorationChance;
	/// <summary>
	/// DecObjects[i] holds the decorations spawned on panel i.
	/// </summary>
	private List<List<GameObject>> DecObjects = new List<List<GameObject>>();
    /// <summary>
    /// Entry s lists the local slot positions for panels that show sprite s.
    /// </summary>
    public List<BackDecorPos> BackgroundDecPos;
    public BackDecorFixed[] DecPrefabFixed;
    [Range(0f,1f)]
    public float DecFixedChance;
    public float dec_z_offset = 0.01f;
    [System.Serializable]
    public struct BackDecorPos
    {
        public Vector2[] Positions;
        public BackDecorPos(Vector2[] _Positions)
        {
            Positions = _Positions;
        }
    }
    [System.Serializable]
    public struct BackDecorFixedPos
    {
        public int Pos;
        public GameObject[] Prefab;
        public BackDecorFixedPos(int _pos, GameObject[] _prefab)
        {
            Pos = _pos;
            Prefab = _prefab;
        }
    }
    [System.Serializable]
    public struct BackDecorFixed
    {
        public int ActiveSprite;
        public BackDecorFixedPos[] Data;
        public BackDecorFixed(int _activeSprite, BackDecorFixedPos[] _data)
        {
            ActiveSprite = _activeSprite;
            Data = _data;
        }
    }
	

    /// <summary>
    /// After this, DecObjects is empty, so the next SpawnDecoration recreates one list per panel.
    /// </summary>
    public override void Release()
    {
        foreach (List<GameObject> _l_go in DecObjects)
        {
            foreach (GameObject _go in _l_go)
            {
                Destroy(_go);
            }
            
        }
        DecObjects.Clear();
        base.Release();
    }

    public override void SpawnDecoration(int background = -1)
    {
        // Defaults to ActiveBackground, which RepositionBackground advances only after this call,
        // so it is the panel being wrapped.
        if (background < 0)
            background = ActiveBackground;

        // The first call adds every panel's list at once; Init's later calls then destroy empty
        // lists, and wraps destroy the panel's previous decorations.
        if (DecObjects.Count != BacksT.Length)
        {
            for (int i = DecObjects.Count; i < BacksT.Length; i++)
            {
                DecObjects.Add(new List<GameObject>());
            }
        }
        else
        {
            foreach (GameObject _go in DecObjects[background])
            {
                Destroy(_go);
            }
        }

        DecObjects[background].Clear();
        if (BackgroundDecPos != null)
            if (BackgroundDecPos.Count > ActiveSprite)
                if (BackgroundDecPos[ActiveSprite].Positions.Length > 0)
                    for (int i = 0; i < BackgroundDecPos[ActiveSprite].Positions.Length; i++)
                    {
                        // A slot stays empty when the roll is not above emptyDecorationChance; for
                        // example, 0.3 leaves about 30% of slots empty.
                        if (Random.value > emptyDecorationChance)
                        {
                            GameObject _tmpGO = null;
                            if (DecPrefabFixed.Length > 0)
                            {
                                foreach (BackDecorFixed _dp in DecPrefabFixed)
                                {
                                    // A later BackDecorFixed for the same sprite is tried only
                                    // while the earlier ones have yielded nothing.
                                    if (_dp.ActiveSprite == ActiveSprite && _tmpGO == null)
                                    {
                                        foreach (BackDecorFixedPos _data in _dp.Data)
                                        {
                                            if (_data.Pos == i)
                                            {
                                                // A fixed prefab is only chosen when the roll beats
                                                // DecFixedChance; otherwise the slot gets a
                                                // weighted pick from DecPrefab.
                                                if (Random.value > DecFixedChance)
                                                {
                                                    // An empty Prefab array leaves _tmpGO null, so
                                                    // PickDecoration fills the slot.
                                                    if (_data.Prefab.Length > 0)
                                                        _tmpGO = _data.Prefab[Random.Range(0, _data.Prefab.Length)];
                                                    break;
                                                }
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                            if (_tmpGO == null)
                                _tmpGO = PickDecoration();
                            DecObjects[background].Add(
                                CreateDecoration(
                                    _tmpGO,
                                    BackgroundDecPos[ActiveSprite].Positions[i],
                                    background));
                        }
                    }

    }
    /// <summary>
    /// Picks a DecPrefab entry by DecWeights; DecLookups holds the running totals, and a missing
    /// weight counts as 1.
    /// </summary>
    GameObject PickDecoration()
    {
        if (DecLookups == null || DecLookups.Length != DecPrefab.Length)
        {
            DecLookups = new float[DecPrefab.Length];
            float _sum = 0;
            for (int k = 0; k < DecPrefab.Length; k++)
                DecLookups[k] = _sum += (DecWeights != null && k < DecWeights.Length) ? DecWeights[k] : 1;
        }
        // For example, weights {2, 1} with three prefabs give lookups {2, 3, 4}, and a roll of 0.6
        // scales to 2.4, which selects prefab 1.
        float _r = Random.value * DecLookups[DecLookups.Length - 1];
        for (int k = 0; k < DecLookups.Length; k++)
            if (_r < DecLookups[k])
                return DecPrefab[k];
        // Reached when the scaled roll equals the total, since Random.value can return 1.
        return DecPrefab[DecPrefab.Length - 1];
    }
    /// <summary>
    /// Spawns target at the panel and parents it to the panel; pos is then applied as a local
    /// position with z set to dec_z_offset, so slot positions are in panel space.
    /// </summary>
    public GameObject CreateDecoration(GameObject target, Vector3 pos, int background)
    {
        GameObject _dec;
        _dec = Instantiate(target, BacksT[background].position, Quaternion.identity);
        _dec.transform.SetParent(BacksT[background]);
        pos.z = dec_z_offset;
        _dec.transform.localPosition = pos;
        return _dec;
    }
}

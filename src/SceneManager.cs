/*
 * Test scene helper. Awake spawns the character prefab at SpawnPosition and mounts the gun prefab
 * on its right-hand bone. Update draws a red line five units along the character's facing so the
 * search area can be compared with the model.
 */
using System.Collections.Generic;
using UnityEngine;

public class SceneManager : MonoBehaviour
{
    public static List<string> levelsHasLoaded = new List<string>();
    public static bool hasLoadScenesDep = false;

    public GameObject Prefab = null;
    public Transform SpawnPosition;
    public GameObject GunPrefab = null;

    private GameObject _charactor;
    public GameObject Charactor
    {
        get
        {
            return _charactor;
        }
    }
    private Transform headTransform;
    private GameObject _gun;

    private void Awake()
    {
        if (Prefab != null)
        {
            // When Prefab is set, SpawnPosition must be assigned too.
            _charactor = Instantiate(Prefab, SpawnPosition.position, Quaternion.identity);
            if (null != GunPrefab)
            {
                _gun = Instantiate(GunPrefab);
                // Transform.Find follows the slash-separated bone path. If any bone is missing, it
                // returns null and the gun stays at the scene root.
                _gun.transform.SetParent(_charactor.transform.Find("Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Neck/Bip01 R Clavicle/Bip01 R UpperArm/Bip01 R Forearm/Bip01 R Hand/hand_right_node"));
                _gun.transform.localPosition = Vector3.zero;
                // Zero local offset and rotation put the gun's pivot exactly on the hand node.
                _gun.transform.localRotation = Quaternion.Euler(Vector3.zero);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (_charactor == null)
            return;

        //测试索敌区域与模型的相关性
        Ray aheadRay = new Ray(_charactor.transform.position, _charactor.transform.forward);
        Vector3 pos = aheadRay.GetPoint(5);
        // Both ends are set to height 1.7 so the line stays level whatever the pivot height. A
        // duration of 0 shows it for one frame.
        pos.y = 1.7f;
        Vector3 playerPos = _charactor.transform.position;
        playerPos.y = pos.y;
        Debug.DrawLine(playerPos, pos, Color.red, 0, true);
    }
}

/*
 * Highlights one selected weapon part with a pulsing emission glow. Assigning parts switches their
 * materials to the Standard shader. A ShowX call records which part is selected, gathers its
 * materials into ShowMaterials with emission enabled, and blacks out the other four. Each frame
 * Update blends ShowColor toward TopColor and writes the result into ShowMaterials, but only while
 * the current page is Weaponpartinfopage; on any other page those materials are set to black.
 */
using System.Collections.Generic;
using UnityEngine;
using FrameWork;

public class WeponPartSelect : MonoBehaviour
{
    /// <summary>
    /// The member names give the lowercase strings that ShowPart callers pass as literals, and
    /// GetEmissionMaterial compares against both, so names and literals must stay identical.
    /// </summary>
    private enum E_PartName {
        muzzle,
        clip,
        scoper,
        stock,
        barrel,
    }

    private wpPartShow wp;

   
    public GameObject Muzzle;//枪口
    public GameObject Clip;//弹夹
    public GameObject Scoper;//瞄准镜
    public GameObject Stock;//枪托
    public GameObject Barrel;

    public Color ShowColor;

    /// <summary>
    /// Selection flags: each ShowX sets its own to true and the other four to false, and HideOther
    /// dims every part whose flag is false.
    /// </summary>
    private bool SMuzzle = false;
    private bool SClip = false;
    private bool SScoper = false;
    private bool Sstock = false;
    private bool Sbarrel = false;
    private Color currentColor;

    /// <summary>
    /// Channels are given on a 0 to 255 scale and divided by 255 into Unity's 0 to 1 range.
    /// </summary>
    private Color TopColor = new Color(83f / 255f, 64f / 255f, 2f / 255f, 1f);
    /// <summary>
    /// Half the pulse period in seconds: t climbs from 0 to 1 over 1.75 s and falls back over the
    /// next 1.75 s.
    /// </summary>
    private float Speed = 1.75f;

    /// <summary>
    /// Materials that Update rewrites every frame; showing a part or calling HideAll empties the
    /// list first, so it only ever holds one part's materials.
    /// </summary>
    private List<Material> ShowMaterials = new List<Material>();

    void Start() {
       
        RepairShader();
    }

    /// <summary>
    /// obj replaces the stored part for wpp; None and unlisted values change nothing, yet the
    /// shader pass still runs over all five parts.
    /// </summary>
    public void InitPartGameObj(wpPartShow wpp, GameObject obj) {
        switch (wpp) {
            case wpPartShow.None:
                break;
            case wpPartShow.Scoper:
                this.Scoper = obj;
                break;
            case wpPartShow.Stock:
                this.Stock = obj;
                break;
            case wpPartShow.Clip:
                this.Clip = obj;
                break;
            case wpPartShow.Muzzle:
                this.Muzzle = obj;
                break;
            case wpPartShow.Barrel:
                this.Barrel = obj;
                break;
            default:
                break;
        }
        RepairShader();
    }

    /// <summary>
    /// Empties ShowMaterials before blacking out all five parts, so Update has nothing left to
    /// light; the selection flags are left as they were.
    /// </summary>
    public void HideAll() {
        this.ShowMaterials.Clear();
        ShowPart(Muzzle,"muzzle",false);
        ShowPart(Clip, "clip", false);
        ShowPart(Scoper, "scoper", false);
        ShowPart(Stock, "stock", false);
        ShowPart(Barrel, "barrel", false);
    }
    private void HideOther() {
        if (!SMuzzle) {
            ShowPart(Muzzle, "muzzle", false);
        }
        if (!SClip) {
            ShowPart(Clip, "clip", false); ;
        }
        if (!SScoper) {
            ShowPart(Scoper, "scoper", false);
        }
        if (!Sstock) {
            ShowPart(Stock, "stock", false);
        }
        if (!Sbarrel) {
            ShowPart(Barrel, "barrel", false);
        }
    }

    public void ShowMuzzle() {
        SMuzzle = true;
        SClip = false;
        SScoper = false;
        this.Sstock = false;
        this.Sbarrel = false;
        ShowPart(Muzzle, "muzzle", true);
        HideOther();
    }

    public void ShowClip() {
        SMuzzle = false;
        SClip = true;
        SScoper = false;
        this.Sstock = false;
        this.Sbarrel = false;
        ShowPart(Clip, "clip", true);
        HideOther();
    }

    public void ShowScoper() {
        SMuzzle = false;
        SClip = false;
        SScoper = true;
        this.Sstock = false;
        this.Sbarrel = false;
        ShowPart(Scoper, "scoper", true);
        HideOther();
    }

    public void ShowBarrel() {
        SMuzzle = false;
        SClip = false;
        SScoper = false;
        this.Sstock = false;
        Sbarrel = true;
        ShowPart(Barrel, "barrel", true);
        HideOther();
    }
    public void ShowStock() {
        SMuzzle = false;
        SClip = false;
        SScoper = false;
        this.Sstock = true;
        this.Sbarrel = false;
        ShowPart(Stock, "stock", true);
        HideOther();
    }

    private void ShowPart(GameObject part,string name,bool isShow) {
        if (isShow) {
            this.ShowMaterials.Clear();
        }
        List<Material> partMaterials = GetEmissionMaterial(part, name);
        for (int i = 0; i < partMaterials.Count; i++) {
            SetMaterialIsEmission(partMaterials[i], isShow);
        }
    }

    private void Showmat() {
        // The page manager's name for the current page must match the enum member's text exactly
        // for the pulse to run.
        if (FrameWork.Singleton<PageManager>.Instance.GetCurPageName() != Pages.Weaponpartinfopage.ToString()) {
            for (int i = 0; i < ShowMaterials.Count; i++) {
                ShowMaterials[i].SetColor("_EmissionColor", Color.black);
            }
            return;
        }
        for (int i = 0; i < ShowMaterials.Count; i++) {
            ShowMaterials[i].SetColor("_EmissionColor", currentColor);
        }
    }

    void Update() {
        // PingPong keeps the value between 0 and Speed; at Time.time 2.5 it returns 1.75 - 0.75 =
        // 1.0, so t is about 0.571 and the colour is a little past halfway to TopColor.
        float t = Mathf.PingPong(Time.time, Speed ) / Speed ;
        currentColor = Color.Lerp(ShowColor, TopColor, t);
        Showmat();
    }

    void RepairShader() {
        List<Material> partMaterials = GetEmissionMaterial(Muzzle, E_PartName.muzzle.ToString());
        SetMaterialStandard(partMaterials);
        partMaterials = GetEmissionMaterial(Clip, E_PartName.clip.ToString());
        SetMaterialStandard(partMaterials);
        partMaterials = GetEmissionMaterial(Scoper, E_PartName.scoper.ToString());
        SetMaterialStandard(partMaterials);
        partMaterials = GetEmissionMaterial(Stock, E_PartName.stock.ToString());
        SetMaterialStandard(partMaterials);
        partMaterials = GetEmissionMaterial(Barrel, E_PartName.barrel.ToString());
        SetMaterialStandard(partMaterials);
    }

    private void SetMaterialStandard(List<Material> materials) {
        for (int i = 0; i < materials.Count; i++) {
            materials[i].shader = Shader.Find("Standard");
        }
    }

    private List<Material> GetEmissionMaterial(GameObject part,string name) {
        List<Material> materials = new List<Material>();
        if (null == part) {
            return materials;
        }
        // A scoper with more than one child uses the materials of its second child's MeshRenderer,
        // otherwise its own; that renderer must exist, or the access throws.
        if (name == E_PartName.scoper.ToString()) {
            //部件需要
            int c = 0;
            if (part.transform.childCount > 1) {
                c = part.transform.GetChild(1).GetComponent<MeshRenderer>().materials.Length;
                for (int i = 0; i < c; i++) {
                    Material material = part.transform.GetChild(1).GetComponent<MeshRenderer>().materials[i];
                    materials.Add(material);
                }
            } else {
                c = part.transform.GetComponent<MeshRenderer>().materials.Length;
                for (int i = 0; i < c; i++) {
                    Material material = part.GetComponent<MeshRenderer>().materials[i];
                    materials.Add(material);
                }
            }
        } else if (name == E_PartName.stock.ToString()) {
            // A stock gathers every MeshRenderer beneath it, its own included, and enables
            // _EMISSION on each; skinned renderers are used only when no MeshRenderer is found.
            MeshRenderer[] meshRenderers = part.GetComponentsInChildren<MeshRenderer>();
            for (int i = 0; i < meshRenderers.Length; i++) {
                meshRenderers[i].material.EnableKeyword("_EMISSION");
                materials.Add(meshRenderers[i].material);
            }
            if (meshRenderers == null || meshRenderers.Length == 0) {
                SkinnedMeshRenderer[] skinnedRenderers = part.GetComponentsInChildren<SkinnedMeshRenderer>();
                for (int i = 0; i < skinnedRenderers.Length; i++) {
                    skinnedRenderers[i].material.EnableKeyword("_EMISSION");
                    materials.Add(skinnedRenderers[i].material);
                }
            }
        } else {
            // Any other part uses the single material of its own MeshRenderer; Renderer.material
            // gives this renderer its own instance, so changes do not reach other objects that
            // share the asset.
            Material material = part.GetComponent<MeshRenderer>().material;
            materials.Add(material);
        }
        return materials;
    }

    /// <summary>
    /// Showing enables the emission keyword and adds the material to Update's pulse; hiding only
    /// writes black and leaves the keyword on.
    /// </summary>
    private void SetMaterialIsEmission(Material mat, bool isShow ) {
        if (isShow) {
            mat.EnableKeyword("_EMISSION");
            ShowMaterials.Add(mat);
        } else {
            mat.SetColor("_EmissionColor", Color.black);
        }
    }
}

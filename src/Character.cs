using System.Collections.Generic;
using System.Linq;
using Net.Protocol;
using UnityEngine;

/// <summary>
/// A dressed figure (seat, dealer, wardrobe): a skeleton from Resources and the gear of a Body as child
/// skinned meshes bound to the skeleton's bones by name (BoneContainer).
/// </summary>
public class Character : MonoBehaviour
{
    public string ItemShader = "DALTATRO/Combiner/ItemColoredUnlit";
    public string BodyShader = "DALTATRO/Combiner/BodyTatooUnlit";
    public string HairShader = "DALTATRO/Combiner/ItemColoredUnlit";
    public string TatooCombinerShader = "DALTATRO/Combiner/TatooCombiner";
    public int TattooMaxTextureSize = 512;

    /// <summary>
    /// Resources path of the animator controller; when empty or not found the skeleton's
    /// AvatarContainer.Controller is used.
    /// </summary>
    public string AnimationControllerName = string.Empty;

    /// <summary>
    /// Tint of the "away" look of a player on timeout.
    /// </summary>
    public Color TimeoutColor = new Color(0.4f, 0.4f, 0.4f, 1f);

    /// <summary>
    /// "m" or "f" once built; the suffix of the pose animation names.
    /// </summary>
    public string Gender = string.Empty;

    public List<string> DebugItemList = new List<string>();

    private readonly List<Transform> _items = new List<Transform>();
    private Transform _skeleton;
    private string _skeletonGender;
    private AudioSource _audio;

    public IEnumerable<Renderer> Renderers
    {
        get { return GetComponentsInChildren<Renderer>(); }
    }

    /// <summary>
    /// Replaces the outfit with the gear of body. Only Gender 1 is male, as in WardrobeCharacter.
    /// </summary>
    public void Build(Body body, bool timeoutLook)
    {
        Clear();
        if (body == null || body.ItemList == null)
        {
            return;
        }

        bool male = body.Gender == 1;
        string genderFolder = male ? "Male" : "Female";
        Gender = male ? "m" : "f";
        if (_skeletonGender != genderFolder)
        {
            Skeleton(genderFolder, transform, AnimationControllerName);
        }

        string bodyPrefix = male ? "male_body_euro" : "female_body_euro";
        string torsName = male ? "char_man_tors_v1" : "char_wom_tors_v1";
        string legsName = male ? "char_man_legs_v1" : "char_wom_legs_v1";
        string hatType = "type1";
        MGear head = null;
        MGear hair = null;
        Item hairItem = null;
        bool hairCovered = false;
        var faceTattoos = new List<Texture2D>();
        var bodyTattoos = new List<Texture2D>();

        foreach (Item item in body.ItemList)
        {
            MGear gear = Singleton<GameFactory>.Instance.Gears.Find(it => it.Id == item.Id);
            if (gear == null)
            {
                continue;
            }
            DebugItemList.Add(gear.Name);

            if (!string.IsNullOrEmpty(gear.Tors))
            {
                torsName = gear.Tors;
            }
            if (!string.IsNullOrEmpty(gear.Legs))
            {
                legsName = gear.Legs;
            }

            // Hair, head and tattoos are applied after the loop; hats and other gear are created here.
            switch (gear.Group)
            {
                case "Hairs":
                    hair = gear;
                    hairItem = item;
                    continue;
                case "Heads":
                    head = gear;
                    bodyPrefix = gear.ProcessingData;
                    continue;
                case "Tattoos":
                    AddTattoo(gear, gear.TattooSlots1, string.Empty, faceTattoos, bodyTattoos);
                    AddTattoo(gear, gear.TattooSlots2, "_slot2", faceTattoos, bodyTattoos);
                    continue;
                case "Hats":
                    if (!string.IsNullOrEmpty(gear.HatType))
                    {
                        hatType = gear.HatType;
                    }
                    break;
            }

            CreateItem(GearPath(gear), CreateMaterial(string.Empty, ItemShader, Channels(item)), transform, true, gear.Id);
            if (gear.Slots.Contains("hair"))
            {
                hairCovered = true;
            }
        }

        if (head != null)
        {
            Material faceMaterial = CreateMaterial(string.Empty, BodyShader);
            SetTattoos(faceMaterial, faceTattoos);
            CreateItem(GearPath(head), faceMaterial, transform, true, head.Id);
        }

        if (hair != null && !hairCovered)
        {
            // The hair mesh carries the hat type, so it fits the hat worn.
            CreateItem(GearPath(hair) + "_" + hatType, CreateMaterial(string.Empty, HairShader, Channels(hairItem)), transform, true);
        }

        Material bodyMaterial = CreateMaterial(genderFolder + "/Body/" + bodyPrefix, BodyShader);
        SetTattoos(bodyMaterial, bodyTattoos);
        CreateItem(genderFolder + "/Body/" + torsName, bodyMaterial, transform, true);
        CreateItem(genderFolder + "/Body/" + legsName, bodyMaterial, transform, true);

        foreach (Transform item in _items)
        {
            var skinned = item.GetComponent<SkinnedMeshRenderer>();
            if (skinned != null && skinned.sharedMaterial != null && skinned.sharedMaterial.HasProperty("_Color"))
            {
                skinned.sharedMaterial.color = timeoutLook ? TimeoutColor : Color.white;
            }
        }
    }

    /// <summary>
    /// Removes the outfit made by Build and CreateItem; the skeleton stays.
    /// </summary>
    public void Clear()
    {
        foreach (Transform item in _items)
        {
            if (item != null)
            {
                item.SetParent(null);
                Destroy(item.gameObject);
            }
        }
        _items.Clear();
        DebugItemList.Clear();
    }

    public void PlaySound(string soundName)
    {
        if (AudioManager.instance == null)
        {
            return;
        }
        if (_audio == null)
        {
            _audio = GetComponent<AudioSource>();
        }
        AudioManager.instance.PlaySfx(_audio, soundName);
    }

    /// <summary>
    /// Adds the default gear of the body's gear set for every group the body has nothing of, unless
    /// that gear may be taken off.
    /// </summary>
    public void CheckDefaultItemList(Body body)
    {
        if (body == null || body.ItemList == null)
        {
            return;
        }
        MGearSet gearSet = GameFactory.GearSet(body);
        if (gearSet == null)
        {
            return;
        }

        List<MGear> gears = Singleton<GameFactory>.Instance.Gears;
        foreach (int id in gearSet.Items)
        {
            MGear gear = gears.Find(it => it.Id == id);
            if (gear == null || gear.Removeable)
            {
                continue;
            }
            bool hasGroup = body.ItemList.Exists(item =>
            {
                MGear worn = gears.Find(it => it.Id == item.Id);
                return worn != null && worn.Group == gear.Group;
            });
            if (!hasGroup)
            {
                body.ItemList.Add(new Item { Id = gear.Id, Channels = new List<sbyte>(gear.Channels) });
            }
        }
    }

    /// <summary>
    /// Replaces the skeleton with Resources "Characters/&lt;genderFolder&gt;/Skeleton" under parent and
    /// sets up the animator from it.
    /// </summary>
    public void Skeleton(string genderFolder, Transform parent, string animatorControllerName)
    {
        if (_skeleton != null)
        {
            _skeleton.SetParent(null);
            Destroy(_skeleton.gameObject);
            _skeleton = null;
        }
        _skeletonGender = genderFolder;

        AvatarContainer container = null;
        var prefab = Resources.Load("Characters/" + genderFolder + "/Skeleton", typeof(GameObject));
        if (prefab != null)
        {
            var skeleton = Instantiate(prefab) as GameObject;
            skeleton.name = "Skeleton";
            skeleton.transform.SetParent(parent, false);
            _skeleton = skeleton.transform;
            container = skeleton.GetComponent<AvatarContainer>();
        }

        Animator animator = GetComponent<Animator>();
        if (animator == null)
        {
            animator = gameObject.AddComponent<Animator>();
        }
        RuntimeAnimatorController controller = null;
        if (!string.IsNullOrEmpty(animatorControllerName))
        {
            controller = Resources.Load<RuntimeAnimatorController>(animatorControllerName);
        }
        if (container != null)
        {
            animator.avatar = container.Avatar;
            if (controller == null)
            {
                controller = container.Controller;
            }
        }
        if (controller != null)
        {
            animator.runtimeAnimatorController = controller;
        }
        animator.Rebind();
    }

    /// <summary>
    /// A material of the named shader (Diffuse when missing) with the texture "Characters/&lt;path&gt;";
    /// channel i colours _Color(i+1) from the palette, "0" or an unknown id gives white.
    /// </summary>
    public Material CreateMaterial(string mainTexturePath, string shaderName, string[] colors = null)
    {
        Shader shader = Shader.Find(shaderName);
        if (shader == null)
        {
            shader = Shader.Find("Diffuse");
        }
        var material = new Material(shader);

        if (!string.IsNullOrEmpty(mainTexturePath))
        {
            var texture = Resources.Load("Characters/" + mainTexturePath, typeof(Texture2D)) as Texture2D;
            if (texture != null)
            {
                material.mainTexture = texture;
            }
        }

        if (colors != null)
        {
            Dictionary<int, Color32> palette = Singleton<GameFactory>.Instance.Palette;
            for (int i = 0; i < colors.Length; i++)
            {
                string colorName = "_Color" + (i + 1);
                if (!material.HasProperty(colorName))
                {
                    continue;
                }
                int id;
                Color color = Color.white;
                if (colors[i] != "0" && int.TryParse(colors[i], out id) && palette.ContainsKey(id))
                {
                    color = palette[id];
                }
                material.SetColor(colorName, color);
            }
        }
        return material;
    }

    /// <summary>
    /// Loads the prefab "Characters/&lt;assetPath&gt;" under parent, named after the last path segment.
    /// With bindBones its skinned mesh is bound to this rig's bones; an item whose bones are missing is
    /// dropped. A positive itemId is kept in an ItemIdContainer. Returns null when nothing was made.
    /// </summary>
    public Transform CreateItem(string assetPath, Material material, Transform parent, bool bindBones, int itemId = 0)
    {
        string assetName = "Characters/" + assetPath;
        var prefab = Resources.Load(assetName, typeof(GameObject));
        if (prefab == null)
        {
            Debug.LogWarning("Failed to load " + assetName);
            return null;
        }

        var item = Instantiate(prefab) as GameObject;
        item.name = assetPath.Substring(assetPath.LastIndexOf('/') + 1);
        item.transform.SetParent(parent, false);

        var skinned = item.GetComponent<SkinnedMeshRenderer>();
        if (skinned != null)
        {
            if (bindBones && !BindBones(item, skinned))
            {
                Debug.LogWarning("Missing bones for " + assetName);
                item.transform.SetParent(null);
                Destroy(item);
                return null;
            }
            if (material != null)
            {
                // With no texture of its own, the material keeps the prefab's texture.
                if (material.mainTexture == null && skinned.sharedMaterial != null)
                {
                    material.mainTexture = skinned.sharedMaterial.mainTexture;
                }
                skinned.sharedMaterial = material;
            }
        }

        if (itemId > 0)
        {
            item.AddComponent<ItemIdContainer>().Id = itemId;
        }
        _items.Add(item.transform);
        return item.transform;
    }

    /// <summary>
    /// Blends the tattoos into one square texture, as the avatar does.
    /// </summary>
    public Texture2D CombinedTattoo(List<Texture2D> tattoos, string shaderName)
    {
        return CharProtoScript.CombinedTattoo(tattoos, shaderName, TattooMaxTextureSize);
    }

    bool BindBones(GameObject item, SkinnedMeshRenderer skinned)
    {
        var boneContainer = item.GetComponent<BoneContainer>();
        if (boneContainer == null)
        {
            return true;
        }

        Transform rig = _skeleton != null ? _skeleton : transform;
        var bones = new List<Transform>();
        foreach (string boneName in boneContainer.Bones)
        {
            Transform bone = rig.FindDeepChild(boneName);
            if (bone == null)
            {
                return false;
            }
            bones.Add(bone);
        }
        skinned.bones = bones.ToArray();

        if (!string.IsNullOrEmpty(boneContainer.RootBone))
        {
            skinned.rootBone = rig.FindDeepChild(boneContainer.RootBone);
            if (skinned.rootBone == null)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Up to six tattoo slots of the body shader; more tattoos are merged into the first slot.
    /// </summary>
    void SetTattoos(Material material, List<Texture2D> tattoos)
    {
        if (tattoos.Count > 6)
        {
            tattoos = new List<Texture2D> { CombinedTattoo(tattoos, TatooCombinerShader) };
        }
        for (int i = 0; i < tattoos.Count; i++)
        {
            material.SetTexture("_TatooTex" + (i + 1), tattoos[i]);
        }
    }

    static void AddTattoo(MGear gear, List<string> slots, string suffix, List<Texture2D> face, List<Texture2D> body)
    {
        if (slots.Count == 0)
        {
            return;
        }
        var tattoo = Resources.Load("Characters/" + gear.Gender + "/Tattoos/" + gear.AssetBundle + suffix, typeof(Texture2D)) as Texture2D;
        if (tattoo == null)
        {
            return;
        }
        if (slots.Contains("Face") || slots.Contains("Head"))
        {
            face.Add(tattoo);
        }
        else
        {
            body.Add(tattoo);
        }
    }

    static string GearPath(MGear gear)
    {
        return gear.Gender + "/" + gear.Group + "/" + gear.AssetBundle;
    }

    static string[] Channels(Item item)
    {
        return item.Channels == null ? new string[0] : item.Channels.Select(it => it.ToString()).ToArray();
    }
}

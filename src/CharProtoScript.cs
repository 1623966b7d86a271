/*
 * Builds a layered avatar under this object from wardrobe messages. Build resolves each listed
 * gear id, instantiates part prefabs from Resources through CreateItem with palette-colored
 * materials from CreateMaterial, and gathers tattoo textures that CombinedTattoo composites onto
 * the body and head materials. Hair and head are created after the item loop because they depend
 * on values gathered from the whole list. When Combine is set, a coroutine waits to the end of the
 * frame, then CombineTheMeshesToOne merges every child renderer into one skinned mesh with one
 * texture atlas on this object.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Debug = UnityEngine.Debug;

public class CharProtoScript : MonoBehaviour
{
	/// <summary>
	/// Largest size PackTextures may give the combined atlas.
	/// </summary>
	public int MaxAtlasSize = 2048;
	/// <summary>
	/// Upper bound on each side of every texture baked for the atlas.
	/// </summary>
	public int CombinerMaxTextureSize = 512;
	/// <summary>
	/// Side length of the square texture that tattoos are composited into.
	/// </summary>
	public int TattooMaxTextureSize = 512;
    /// <summary>
    /// When set, Build ends by merging all parts into one renderer.
    /// </summary>
    public bool Combine;
    /// <summary>
    /// When set, renderers sharing a material share one atlas region instead of each getting its
    /// own.
    /// </summary>
    public bool JoinSameMaterialTextures;
    private SkinnedMeshRenderer Tors;
    private SkinnedMeshRenderer Legs;

    public void OnEnable()
    {
        // Build runs only while this component is enabled.
        Client.OnWardrobe += Build;
    }

    public void OnDisable()
    {
        Client.OnWardrobe -= Build;
    }

    public void OnDestroy()
    {
        Client.OnWardrobe -= Build;
    }

    /// <summary>
    /// Rebuilds the avatar from a wardrobe message; any renderer left over from an earlier combine,
    /// and the items of an earlier build that was not combined, are removed first.
    /// </summary>
    public void Build(Net.Protocol.Wardrobe character)
    {
        var smr = GetComponent<SkinnedMeshRenderer>();
        if (smr != null)
        {
            Debug.LogWarning("Found smr. Deleting...");
            // The combined renderer lives on this object itself, and GetComponentsInChildren also
            // returns components on the object it is called on. It is removed immediately so the
            // loop below does not find it and destroy the avatar's own GameObject.
            DestroyImmediate(smr);
        }
        foreach (var item in GetComponentsInChildren<SkinnedMeshRenderer>())
            Destroy(item.gameObject);

        // Defaults used when no listed item sets a torso, legs, body texture prefix or hat type.
        var bodyAssetPrefix = "male_body_euro"; var torsItemName = "char_man_tors_v1"; var legsItemName = "char_man_legs_v1";
        int hairItemId = -1; int headItemId = -1;
        var hatType = "type1";
        var gender = "Male";
        var regularTattoos = new List<Texture2D>();
        var macroTattoos = new List<Texture2D>();

	    // Any Gender value other than 1 loads from the Female folders.
	    if (character.Body.Gender != 1)
	        gender = "Female";

		for (int i = 0; i < character.Body.ItemList.Count; i++)
		{
		    // Ids with no matching gear are skipped.
		    MGear g = Singleton<GameFactory>.Instance.Gears.Find(item => item.Id == character.Body.ItemList[i].Id);
		    if (g == null)
		        continue;
		    Debug.Log("Loading " + g.Name + " from " + g.AssetBundle);

			// Torso and leg names are overwritten by each item that has them, so the last such
			// item in the list wins.
			if(g.Tors != String.Empty)
	            torsItemName = g.Tors;
			if(g.Legs != String.Empty)
	            legsItemName = g.Legs;

		    switch (g.Group)
		    {
		        // Hair is only recorded here; it is built after the loop so it can use a hat type
		        // from a hat anywhere in the list.
		        case "Hairs": hairItemId = g.Id; break;
		        case "Hats":
		            if(g.HatType != string.Empty)
		            {
		                hatType = g.HatType; Debug.Log("Hat is " + g.Name);
		            }
                    // Each channel value becomes a string palette index for CreateMaterial.
                    CreateItem(g.Gender + "/" + g.Group + "/" + g.AssetBundle, CreateMaterial(string.Empty, "DALTATRO/Combiner/ItemColoredUnlit", character.Body.ItemList[i].Channels.Select(it => it.ToString()).ToArray()));
		            break;
		        // The head also chooses the prefix of the body texture.
		        case "Heads": headItemId = g.Id; bodyAssetPrefix = g.ProcessingData; break;
		        case "Tattoos":
		            var tattooResource = Resources.Load("Characters/" + g.Gender + "/Tattoos/" + g.AssetBundle, typeof (Texture2D));

		            if (tattooResource != null)
		            {
		                Texture2D tattoo = (Instantiate(tattooResource) as Texture2D);
                        // Face and head tattoos go to the head material; all others go to the
                        // body.
                        if (g.TattooSlots1.Contains("Face") || g.TattooSlots1.Contains("Head"))
                        {
                            macroTattoos.Add(tattoo);
                        }
                        else
                        {
                            regularTattoos.Add(tattoo);
                        }
		            }
			        break;
                default:
					var material = CreateMaterial(String.Empty,"DALTATRO/Combiner/ItemColoredUnlit",character.Body.ItemList[i].Channels.Select(it => it.ToString()).ToArray());
					CreateItem(g.Gender + "/" + g.Group + "/" + g.AssetBundle, material);			    
			        break;
		    }
		}

            // Built after the loop so the head gets every face and head tattoo in the list.
            if(headItemId >= 0)
            {
                var headGear = Singleton<GameFactory>.Instance.Gears.Find(it => it.Id == headItemId);
                var headMaterial = CreateMaterial(string.Empty, "DALTATRO/Combiner/BodyTatooUnlit", new String[0]);
                if(headMaterial.HasProperty("_TatooTex"))
                {
                    headMaterial.SetTexture("_TatooTex", CombinedTattoo(macroTattoos, "DALTATRO/Combiner/TatooCombiner", TattooMaxTextureSize));
                }
                CreateItem(headGear.Gender + "/" + headGear.Group + "/" + headGear.AssetBundle, headMaterial);
            }

        if (hairItemId >= 0)
	    {
	        var hairGear = Singleton<GameFactory>.Instance.Gears.Find(it => it.Id == hairItemId);
			var hairMaterial = CreateMaterial(String.Empty,"DALTATRO/Combiner/ItemColoredUnlit",character.Body.ItemList.Find(it => it.Id == hairItemId).Channels.Select(it => it.ToString()).ToArray());
	        // The hair prefab name carries the hat type, for example the gear's asset name
	        // followed by "_type1" when no hat sets one.
	        CreateItem(hairGear.Gender + "/" + hairGear.Group + "/" + hairGear.AssetBundle + "_" + hatType, hairMaterial);
	    }


		// With the defaults the body texture path is "Male/Body/male_body_euro".
		var bodyMaterial = CreateMaterial(gender + "/Body/" + bodyAssetPrefix,"DALTATRO/Combiner/BodyTatooUnlit", new String[0]);
        if (bodyMaterial.HasProperty("_TatooTex"))
        {
            bodyMaterial.SetTexture("_TatooTex", CombinedTattoo(regularTattoos, "DALTATRO/Combiner/TatooCombiner", TattooMaxTextureSize));
        }
	    
        // Torso and legs get the same material instance and so the same tattoo texture.
        CreateItem(gender+"/Body/"+torsItemName, bodyMaterial);
        CreateItem(gender + "/Body/" + legsItemName, bodyMaterial);

        if (Combine)
            StartCoroutine("WaitOneFrameAndCombine");
    }


    /// <summary>
    /// Instantiates a part prefab from "Characters/" plus assetPath under this object and binds its
    /// skin to this avatar's skeleton. Bone names from the prefab's BoneContainer are looked up
    /// with FindDeepChild, and the material is applied only when the container lists a root or
    /// bones.
    /// </summary>
    private void CreateItem(String assetPath, Material material)
    {
        var assetName = "Characters/" + assetPath;
        var itemResource = Resources.Load(assetName, typeof(GameObject));
        if (itemResource != null)
        {
            var item = (Instantiate(itemResource) as GameObject);
            if (item == null)
            {
                Debug.LogError("Can't instantiate item!");
                
            }
            item.transform.parent = transform;
            var skinned = item.GetComponent<SkinnedMeshRenderer>();

            if (skinned.sharedMesh == null)
            {
                Debug.LogError("No mesh in meshRenderer at " + assetName);
                Destroy(item);
                
            }


            var boneContainer = item.GetComponent<BoneContainer>();
            if (boneContainer != null && skinned != null)
            {
                if (boneContainer.RootBone != String.Empty || boneContainer.Bones.Count > 0)
                {
                    List<Transform> bonesList = new List<Transform>();

                    // The list keeps the order of BoneContainer.Bones, since bone weight indices
                    // point into skinned.bones by position.
                    foreach (String bone in boneContainer.Bones)
                    {
                        //checking bone existance and velue assign
                        var bn = transform.FindDeepChild(bone);
                        if (bn == null)
                        {
                            Destroy(item);
                            break;
                        }
                        bonesList.Add(bn);
                    }
                    skinned.bones = bonesList.ToArray();

                    //roots
                    if (boneContainer.RootBone != String.Empty)
                    {
                        var rootTransform = transform.FindDeepChild(boneContainer.RootBone);
                        if (rootTransform == null)
                        {
                            Destroy(item);
                        }
                        skinned.rootBone = rootTransform;
                    }
                    if (material != null)
                    {
                        if (material.mainTexture == null)
                        {
                            // Materials made without a texture path take the prefab's own texture.
                            material.mainTexture = skinned.sharedMaterial.mainTexture;
                        }
                        skinned.material = material;
                    }
                }
            }
        }
        else
        {
            Debug.LogError("Failed to load " + assetName);
        }
    }

    /// <summary>
    /// Records the textures slot in which a material's texture was baked, so later renderers with
    /// that material reuse the same atlas rectangle.
    /// </summary>
    struct CombinedMaterial
    {
        public Material Material;
        public int MeshOffset;
        public CombinedMaterial (Material mat, int offset)
        {
            Material = mat;
            MeshOffset = offset;
        }
    }

    /// <summary>
    /// Makes a material on shaderPath, or on "Diffuse" when that shader is not found, with an
    /// optional main texture. colors[i] sets _Color(i+1) if the shader has it: "0" gives white, any
    /// other value indexes GameFactory's Palette, so {"0","5"} gives _Color1 white and _Color2
    /// Palette[5].
    /// </summary>
    private Material CreateMaterial(String mainTexturePath,String shaderPath,String []colors)
    {
        var mainTextureName = "Characters/" + mainTexturePath;

		var shader = Shader.Find("Diffuse");
        if (Shader.Find(shaderPath) != null) shader = Shader.Find(shaderPath);
        var material = new Material(shader);
        if(mainTexturePath != String.Empty)
        {
            var materialResource = Resources.Load(mainTextureName, typeof(Texture2D));
            if (materialResource != null)
            {
                Texture2D texture = (Instantiate(materialResource) as Texture2D);
                material.mainTexture = texture;
            }
        }
		for(int i=0;i<colors.Length;i++)
		{
			var colorName = "_Color" + (i+1);
		
			if(material.HasProperty(colorName))
			{
			    if (colors[i] == "0")
			    {
			        material.SetColor(colorName, Color.white);
			    }
			    else
			    {
			        material.SetColor(colorName, Singleton<GameFactory>.Instance.Palette[Convert.ToInt32(colors[i])]);    
			    }
			}
		}
        return material;
    }

	private IEnumerator WaitOneFrameAndCombine()
	{
		yield return new WaitForEndOfFrame();
		CombineTheMeshesToOne(CombinerMaxTextureSize,JoinSameMaterialTextures);
	}
	



    /// <summary>
    /// Layers tattoos in list order: each pass renders the shader with the composite so far as
    /// _Tattoo1Tex and the next tattoo as _Tattoo2Tex into a maxTextureSize square. An empty list
    /// returns a 1×1 transparent texture.
    /// </summary>
    internal static Texture2D CombinedTattoo(List<Texture2D> tattoos, String shaderPath, int maxTextureSize)
    {
        var combinedTattoo = new Texture2D(1, 1);
        combinedTattoo.SetPixel(0, 0, new Color(0, 0, 0, 0));
        combinedTattoo.Apply();

        if (tattoos.Count == 0)
            return combinedTattoo;

        foreach (Texture2D tattoo in tattoos)
        {
            var material = new Material(Shader.Find(shaderPath));

            material.SetTexture("_Tattoo1Tex",combinedTattoo);
            material.SetTexture("_Tattoo2Tex", tattoo);
            var destTexture = RenderTexture.GetTemporary(maxTextureSize, maxTextureSize, 16);

            // ReadPixels reads from the active render texture, so it is switched to the target and
            // then restored.
            var temp = RenderTexture.active;
            RenderTexture.active = destTexture;
            GL.Clear(true, true, new Color(0, 0, 0, 0));
            Graphics.Blit(combinedTattoo, material);
            var newCombinedTattoo = new Texture2D(maxTextureSize, maxTextureSize, TextureFormat.ARGB32, false);
            newCombinedTattoo.ReadPixels(new Rect(0, 0, maxTextureSize, maxTextureSize), 0, 0);
            newCombinedTattoo.Apply();
            // Each earlier composite, the 1×1 start included, is destroyed once replaced, leaving
            // only the final texture.
            Destroy(combinedTattoo);
            combinedTattoo = newCombinedTattoo;
            RenderTexture.active = temp;
            RenderTexture.ReleaseTemporary(destTexture);
            Destroy(material);
        }

        return combinedTattoo;
    }


    /// <summary>
    /// Merges every child skinned renderer into one on this object. A first pass sums array
    /// lengths, a second copies bones, weights and bind poses, a third joins geometry and bakes
    /// each texture, and a last pass maps UVs into the packed atlas and destroys the source
    /// objects.
    /// </summary>
    void CombineTheMeshesToOne(int MaxTextureSize,bool JoinSameMaterialTextures)
    {
        
        Stopwatch watch = new Stopwatch();
        watch.Start();

        GameObject target = gameObject;

		int vertsLen = 0;
		int normalsLen = 0;
		int tangentsLen = 0;
		int indicesLen = 0;
		int uvLen = 0;
		int bonesLen = 0;
		int bindPosesLen = 0; 
		int weightsLen = 0;
		int texturesLen = 0;

		SkinnedMeshRenderer[] skinners = target.GetComponentsInChildren<SkinnedMeshRenderer>();

		foreach(SkinnedMeshRenderer smr in skinners)
		{
			Mesh sharedMesh = smr.sharedMesh;
			vertsLen+=sharedMesh.vertices.Length;
			normalsLen+=sharedMesh.normals.Length;
			tangentsLen+=sharedMesh.tangents.Length;
			indicesLen+=sharedMesh.triangles.Length;
			uvLen+=sharedMesh.uv.Length;
			bonesLen+=smr.bones.Length;
			bindPosesLen+=sharedMesh.bindposes.Length;
			weightsLen+=sharedMesh.boneWeights.Length;
			texturesLen++;
		}

		// Write positions for bones [0], bone weights [1] and bind poses [2].
		int[] ArrayOffsets = new int[3];

		Transform[] bones = new Transform[bonesLen];
		BoneWeight[] boneWeights = new BoneWeight[weightsLen];
		Matrix4x4[] bindposes = new Matrix4x4[bindPosesLen];
		Texture2D[] textures = new Texture2D[texturesLen];
        int mergeCount = 0;

        foreach (SkinnedMeshRenderer smr in skinners)
		{
			foreach(Transform bone in smr.bones)
			{
				bones[ArrayOffsets[0]] = bone;
				ArrayOffsets[0]++;
			}

			foreach(BoneWeight bw in smr.sharedMesh.boneWeights)
			{

				boneWeights[ArrayOffsets[1]] = bw;

				//change according to a new bones offset
				boneWeights[ArrayOffsets[1]].boneIndex0 +=mergeCount;
				boneWeights[ArrayOffsets[1]].boneIndex1 +=mergeCount;
				boneWeights[ArrayOffsets[1]].boneIndex2 +=mergeCount;
				boneWeights[ArrayOffsets[1]].boneIndex3 +=mergeCount;

				ArrayOffsets[1]++;
			}

			foreach(Matrix4x4 m in smr.sharedMesh.bindposes)
			{
				bindposes[ArrayOffsets[2]] = m;
				ArrayOffsets[2]++;
			}

			// mergeCount is the number of bones from earlier renderers; if the first had 20 bones,
			// the second's boneIndex0 of 3 becomes 23.
			mergeCount+=smr.bones.Length;
		}



		//arrays for new mesh
		Vector3[] verts = new Vector3[vertsLen];
		Vector3[] normals = new Vector3[normalsLen];
		Vector4[] tangents = new Vector4[tangentsLen];
		int[] indices = new int[indicesLen];
		Vector2[] uv = new Vector2[uvLen];
        var combinedMaterialList = new List<CombinedMaterial>();

        int indicesOffset = 0;
		int vertsOffset = 0;
		int tangentsOffset  = 0;
		int normalsOffset = 0;
		int uvOffset  = 0;
		int textureListOffset=0;

		foreach(SkinnedMeshRenderer smr in skinners)
		{
            // Triangles are copied before this mesh's vertices, so vertsOffset is still the number
            // of earlier vertices; with a first mesh of 100 vertices, the second's index 0 becomes
            // 100.
            foreach (int i in smr.sharedMesh.triangles) { indices[indicesOffset] = i + vertsOffset; indicesOffset++; }
            foreach (Vector3 v in smr.sharedMesh.vertices) { verts[vertsOffset] = v; vertsOffset++; }
            foreach (Vector3 v in smr.sharedMesh.normals) { normals[normalsOffset] = v; normalsOffset++; }
            foreach (Vector4 t in smr.sharedMesh.tangents) { tangents[tangentsOffset] = t; tangentsOffset++; }
            foreach (Vector2 u in smr.sharedMesh.uv) { uv[uvOffset] = u; uvOffset++; }
            // With joining off the list stays empty and every textured material is baked. With
            // joining on, a material already baked takes the magenta branch, keeping textures
            // indexed by renderer while its UVs use the first rectangle.
            if (smr.sharedMaterial != null && smr.sharedMaterial.mainTexture != null && !combinedMaterialList.Contains(combinedMaterialList.Find(item => item.Material == smr.sharedMaterial)))
            {
                if (JoinSameMaterialTextures)
                {
                    combinedMaterialList.Add(new CombinedMaterial(smr.sharedMaterial, textureListOffset));
                }

				// Each side is clamped on its own: 1024×256 with a limit of 512 becomes 512×256.
				var matrixSize = new [] { smr.sharedMaterial.mainTexture.width, smr.sharedMaterial.mainTexture.height };

				if(matrixSize[0] > MaxTextureSize) matrixSize[0] = MaxTextureSize;
				if(matrixSize[1] > MaxTextureSize) matrixSize[1] = MaxTextureSize;

				var destTex = RenderTexture.GetTemporary(matrixSize[0], matrixSize[1], 16);


				var temp = RenderTexture.active;
				RenderTexture.active = destTex;
				
				GL.Clear(true, true, new Color(0, 0, 0, 0));
				// Rendering through the part's own material bakes its palette colors into the
				// copied texture.
				Graphics.Blit(smr.sharedMaterial.mainTexture, smr.sharedMaterial);



				var displayImage = new Texture2D(destTex.width, destTex.height, TextureFormat.ARGB32, false);
				displayImage.ReadPixels(new Rect(0, 0, destTex.width, destTex.height), 0, 0);
				displayImage.Apply();

				textures[textureListOffset] = displayImage;
				RenderTexture.active = temp;
				RenderTexture.ReleaseTemporary(destTex);
            }
            else
            {
                Texture2D t = new Texture2D(1, 1, TextureFormat.RGB24, false);
                t.SetPixel(0, 0, Color.magenta);
                t.Apply();
                // A one-pixel magenta texture keeps one textures entry per renderer, so atlas
                // rectangles stay aligned with renderer order.
                textures[textureListOffset] = t;
            }
            textureListOffset++;

            // Hides the original until it is destroyed in the UV pass.
            smr.enabled = false;
        }


        Stopwatch finalWatch = new Stopwatch();
        finalWatch.Start();
		Texture2D atlas = new Texture2D(1, 1);
		// Returns one rectangle per texture, in the same order and in 0–1 UV units, with no
		// padding between them.
		Rect[] atlasRects = atlas.PackTextures(textures, 0, MaxAtlasSize);
        
        finalWatch.Stop();
        Debug.Log("finalWatch: " + finalWatch.ElapsedMilliseconds + " ms");

		uvOffset = 0;

        int atlasListOffset = 0;
        foreach (SkinnedMeshRenderer smr in skinners)
		{

			// Defaults to this renderer's own slot; with joining, a shared material points to the
			// slot where it was first baked.
			int rectIndex = atlasListOffset;

			if(JoinSameMaterialTextures)
			{
				if(combinedMaterialList.Contains(combinedMaterialList.Find(item=>item.Material == smr.sharedMaterial)))
				{
					rectIndex = combinedMaterialList.Find(item=>item.Material == smr.sharedMaterial).MeshOffset;
				}
			}

			foreach(Vector2 meshUv in smr.sharedMesh.uv)
			{
				Vector2 v = meshUv;
				
				// Wraps UVs into 0–1, since a tiled region cannot repeat inside the atlas: 1.25
				// becomes 0.25 and -0.3 becomes 0.7.
				while (v.x > 1)
				{
					v.x = v.x-1;
				}
				while (v.x < 0)
				{
					v.x = v.x+1;
				}
				while (v.y > 1)
				{
					v.y = v.y-1;
				}
				while (v.y < 0)
				{
					v.y = v.y+1;
				}
				
				
				// With a rectangle from 0.5 to 0.75 in x, a UV x of 0.4 becomes 0.6.
				uv[uvOffset].x = Mathf.Lerp(atlasRects[rectIndex].xMin, atlasRects[rectIndex].xMax, v.x);
				uv[uvOffset].y = Mathf.Lerp(atlasRects[rectIndex].yMin, atlasRects[rectIndex].yMax, v.y);
				
				
				
				uvOffset++;
			}

			atlasListOffset++;
			Destroy(smr.gameObject);
        }
		//Texturing.
		var flatmat = new Material(Shader.Find("DALTATRO/AlphaCutoutDouble"));

		flatmat.mainTexture = atlas;


		//Mesh building.
		Mesh flatMesh = new Mesh();
		flatMesh.name = target.name;

        
		// Vertices are set before triangles because Unity checks triangle indices against the
		// current vertex count.
		flatMesh.vertices = verts;
		flatMesh.normals = normals;
		flatMesh.tangents = tangents;
		flatMesh.boneWeights = boneWeights;
		flatMesh.uv = uv;

		flatMesh.triangles = indices;
		flatMesh.bindposes = bindposes;

		

		// This is the renderer that the next Build removes with DestroyImmediate.
		SkinnedMeshRenderer combinedRenderer = target.AddComponent<SkinnedMeshRenderer>();
		combinedRenderer.sharedMesh = flatMesh;
		combinedRenderer.bones = bones;



		combinedRenderer.GetComponent<Renderer>().material = flatmat;



        watch.Stop();

        UnityEngine.Debug.Log("Total: " + watch.ElapsedMilliseconds + " ms");

        // Frees meshes and textures that nothing references after the parts are replaced.
        Resources.UnloadUnusedAssets();
    }
}

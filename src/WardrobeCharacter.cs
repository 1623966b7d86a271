/*
 * Rebuilds a wardrobe preview character from a network Body while reusing parts that have not
 * changed. Rebuild stores the body and lets ItemCompare destroy or recolour existing child items.
 * It then calls Build, which sorts the body's items by catalogue group, spawns missing gear and
 * reloads tattoo textures. Build replaces the head, hair, body material, torso and legs only when
 * the wanted asset name differs from the cached one. The cached transforms, materials, names and
 * tattoo lists persist between calls, and they are what makes that comparison possible. The
 * skeleton is built only when no body was cached before the call.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Net.Protocol;

public class WardrobeCharacter : Character
{
	/// <summary>
	/// Serializable, so a list of id and prefab-name pairs can be edited in the Unity inspector.
	/// </summary>
	[System.Serializable]
	public class WardrobeItemPrefab
	{
		public int Id = 0;
		public string PrefabName;
	}

	/// <summary>
	/// One tattoo placement: the gear id plus the suffix appended to its texture path, empty for
	/// the first slot list and "_slot2" for the second.
	/// </summary>
	public class TattooItem
	{
		public int Id = 0;
		public string Slot = "";

		public TattooItem(int Id, string Slot = "")
		{
			this.Id		 = Id;
			this.Slot	 = Slot;
		}
	}

	/// <summary>
	/// Last body passed to Rebuild; while it is null, the next Rebuild asks Build to create the
	/// skeleton.
	/// </summary>
	Net.Protocol.Body	 _cachedBody = null;
	/// <summary>
	/// Spawned parts kept between builds; Build compares each one's GameObject name with the asset
	/// it now wants, and destroys and recreates it only on a mismatch.
	/// </summary>
	Transform		_tors;
	Transform		_legs;
	Transform		_hairs;
	Transform		_head;
	/// <summary>
	/// Materials reused across builds; the body material is recreated only when the body asset
	/// prefix differs from _bodyName.
	/// </summary>
	Material		_bodyMaterial;
	Material		_faceMaterial;
	Material		_hairMaterial;
	/// <summary>
	/// Body asset prefix that the current _bodyMaterial was made from, compared on the next Build.
	/// </summary>
	string			_bodyName;
	string			_faceName;
	/// <summary>
	/// Loaded tattoo textures, where index i matches the i-th sorted tattoo entry; each is named
	/// gender + "_tattoo_" + id, so an unchanged entry at the same index is not loaded again.
	/// </summary>
	List<Texture2D>  _bodyTattoos = new List<Texture2D>();
	List<Texture2D>  _faceTattoos = new List<Texture2D>();

	public void Rebuild(Net.Protocol.Body body, string reaction)
	{
		//if cached body was null, the skeleton has to be created
		bool doRestart = _cachedBody == null;

		// Cached before the null check, so passing null leaves _cachedBody null and the next
		// Rebuild rebuilds the skeleton.
		_cachedBody = body;

		DebugItemList = new List<string>();
		CheckDefaultItemList(body);

		// A null body still clears the debug list before this return.
		if(body == null)
			return;

		// Runs before Build, so children whose gear left the body are removed and kept ones are
		// recoloured; Build then spawns only the items it cannot find.
		ItemCompare(body);

		foreach (Item item in body.ItemList)
		{
			// A body item with no catalogue entry is skipped here and in Build, as OnWardrobe skips it.
			if(Singleton<GameFactory>.Instance.Gears.Find(it => it.Id == item.Id) == null)
				continue;
			DebugItemList.Add(Singleton<GameFactory>.Instance.Gears.Find(it => it.Id == item.Id).Name);
		}

		// doRestart becomes Build's init flag, which triggers Skeleton.
		Build(body, transform, reaction, doRestart);
	}

	/// <summary>
	/// Only direct children that carry an ItemIdContainer whose Id matches a catalogue gear are
	/// touched; all others are skipped. Unity's Destroy takes effect at the end of the frame, so
	/// childCount and the indexes stay valid during the loop.
	/// </summary>
	void ItemCompare(Net.Protocol.Body body)
	{
		for(int i = 0; i <= transform.childCount - 1; i++)
		{
			Transform child = transform.GetChild(i);
			MGear gear = null;
			ItemIdContainer idContainer = child.gameObject.GetComponent<ItemIdContainer>();

			if(idContainer)
			{
				gear = Singleton<GameFactory>.Instance.Gears.Find(item => item.Id == idContainer.Id);
			}

			if(gear == null)
				continue;

			Net.Protocol.Item bodyItem = body.ItemList.Find(it => it.Id == gear.Id);

			if(bodyItem == null)
			{
				Destroy(child.gameObject);
				continue;
			}

			// Channel c drives the material property _Color(c+1): channel 0 gives white, a value
			// found in the palette gives that colour, and any other value gives white. For
			// channels [0, 12], _Color1 becomes white and _Color2 becomes Palette[12] if that key
			// exists. Setting values on sharedMaterial changes every renderer that uses that
			// material.
			string[] channels = bodyItem.Channels.Select(it => it.ToString()).ToArray();
			Material material = child.GetComponent<SkinnedMeshRenderer>().sharedMaterial;

			for (int c = 0; c < channels.Length; c++)
			{
				string colorName = "_Color" + (c + 1);

				if (material.HasProperty(colorName))
				{
					if(channels[c] == "0")
					{
						material.SetColor(colorName, Color.white);
					}
					else if(Singleton<GameFactory>.Instance.Palette.ContainsKey(System.Convert.ToInt32(channels[c])))
					{
						material.SetColor(colorName, Singleton<GameFactory>.Instance.Palette[System.Convert.ToInt32(channels[c])]);
					}
					else
					{
						material.SetColor(colorName, Color.white);
					}
				}
			}
		}
	}

	void Build(Net.Protocol.Body character, Transform characterTransform, string reaction = "", bool init = false)
	{
		// Gender 1 selects the Male folder and "m"; any other value selects Female and "f". The
		// items override the defaults below for the body texture prefix and the torso and leg
		// meshes.
		string genderFolder = "Male";
		Gender = "m";
		if(character.Gender != 1)
		{
			genderFolder = "Female";
			Gender = "f";
		}

		// Skeleton runs only when Rebuild had no cached body.
		if(init)
		{
			Skeleton(genderFolder, characterTransform, AnimationControllerName);
		}

		string bodyAssetPrefix = "male_body_euro";
		string torsPath = "char_man_tors_v1";
		string legsPath = "char_man_legs_v1";
		if(genderFolder == "Female")
		{
			bodyAssetPrefix = "female_body_euro";
			torsPath = "char_wom_tors_v1";
			legsPath = "char_wom_legs_v1";
		}

		//find the hat type for the hairstyle
		int hairItemId = -1;
		// -1 means no item of that group; when several items share a group, the last one in
		// ItemList wins, as it does for the tors and legs paths.
		int headItemId = -1;
		string hatType = "type1";
		bool hasHeadGear = false;
		List<TattooItem> faceTattooIndexTempList = new List<TattooItem>();
		List<TattooItem> bodyTattooIndexTempList = new List<TattooItem>();
		bool needsInit = false;

		DebugItemList = new List<string>();

		// Each item is looked up in the gear catalogue, and a non-empty Tors or Legs on any gear
		// replaces the mesh path. Hairs, Heads and Tattoos only record data and continue, which
		// skips the spawn below. Hats break out of the switch, so they are also spawned, and every
		// other group reaches the spawn code directly.
		foreach (Net.Protocol.Item item in character.ItemList)
		{
			if(Singleton<GameFactory>.Instance.Gears.Find(it => it.Id == item.Id) == null)
				continue;

			if(Singleton<GameFactory>.Instance.Gears.Find(it => it.Id == item.Id).Tors != string.Empty)
			{
				torsPath = Singleton<GameFactory>.Instance.Gears.Find(it => it.Id == item.Id).Tors;
			}

			if(Singleton<GameFactory>.Instance.Gears.Find(it => it.Id == item.Id).Legs != string.Empty)
			{
				legsPath = Singleton<GameFactory>.Instance.Gears.Find(it => it.Id == item.Id).Legs;
			}

			switch(Singleton<GameFactory>.Instance.Gears.Find(it => it.Id == item.Id).Group)
			{
				case "Hairs":	   hairItemId = item.Id; continue;
				case "Hats":	   if (Singleton<GameFactory>.Instance.Gears.Find(it => it.Id == item.Id).HatType != string.Empty) { hatType = Singleton<GameFactory>.Instance.Gears.Find(it => it.Id == item.Id).HatType; } break;
				// A head gear's ProcessingData becomes the body texture prefix, so the chosen head
				// decides the body material.
				case "Heads":	   headItemId = item.Id; bodyAssetPrefix = Singleton<GameFactory>.Instance.Gears.Find(it => it.Id == item.Id).ProcessingData; continue;
				// TattooSlots1 and TattooSlots2 each add at most one entry: a list containing
				// "Face" or "Head" sends it to the face list, otherwise it goes to the body list.
				// A gear with slots1 ["Arm"] and slots2 ["Face"] yields body (id, "") and face
				// (id, "_slot2").
				case "Tattoos":
					if(Singleton<GameFactory>.Instance.Gears.Find(it => it.Id == item.Id).TattooSlots1.Count > 0)
					{
						if(Singleton<GameFactory>.Instance.Gears.Find(it => it.Id == item.Id).TattooSlots1.Contains("Face") || Singleton<GameFactory>.Instance.Gears.Find(it => it.Id == item.Id).TattooSlots1.Contains("Head"))
						{
							faceTattooIndexTempList.Add(new TattooItem(Singleton<GameFactory>.Instance.Gears.Find(it => it.Id == item.Id).Id));
						}
						else
						{
							bodyTattooIndexTempList.Add(new TattooItem(Singleton<GameFactory>.Instance.Gears.Find(it => it.Id == item.Id).Id));
						}
					}

					if(Singleton<GameFactory>.Instance.Gears.Find(it => it.Id == item.Id).TattooSlots2.Count > 0)
					{
						if(Singleton<GameFactory>.Instance.Gears.Find(it => it.Id == item.Id).TattooSlots2.Contains("Face") || Singleton<GameFactory>.Instance.Gears.Find(it => it.Id == item.Id).TattooSlots2.Contains("Head"))
						{
							faceTattooIndexTempList.Add(new TattooItem(Singleton<GameFactory>.Instance.Gears.Find(it => it.Id == item.Id).Id, "_slot2"));
						}
						else
						{
							bodyTattooIndexTempList.Add(new TattooItem(Singleton<GameFactory>.Instance.Gears.Find(it => it.Id == item.Id).Id, "_slot2"));
						}
					}
					continue;
			}

			// The item is spawned from Gender/Group/AssetBundle with a material coloured from its
			// channels, but only when FindDeepChild returns null for the AssetBundle name, so
			// items that ItemCompare kept are not duplicated.
			if (TransformDeepChildExtension.FindDeepChild(transform, Singleton<GameFactory>.Instance.Gears.Find(it => it.Id == item.Id).AssetBundle) == null)
			{
				Material tempMaterial = CreateMaterial(
					"",
					ItemShader,
					item.Channels.Select(it => it.ToString()).ToArray());

				CreateItem(Singleton<GameFactory>.Instance.Gears.Find(it => it.Id == item.Id).Gender + "/" + Singleton<GameFactory>.Instance.Gears.Find(it => it.Id == item.Id).Group + "/" + Singleton<GameFactory>.Instance.Gears.Find(it => it.Id == item.Id).AssetBundle, tempMaterial, characterTransform, true, Singleton<GameFactory>.Instance.Gears.Find(it => it.Id == item.Id).Id);
			}

			// A gear whose Slots contains "hair" sets hasHeadGear, which stops hair from being
			// created and destroys any existing hair further down.
			if(Singleton<GameFactory>.Instance.Gears.Find(it => it.Id == item.Id).Slots.Contains("hair"))
			{
				hasHeadGear = true;
			}
		}

		// Sorting by id and then by ordinal slot makes the order independent of ItemList order, so
		// cached textures can be reused by index; (7,"_slot2"), (3,""), (7,"") sorts to (3,""),
		// (7,""), (7,"_slot2").
		bodyTattooIndexTempList.Sort((a, b) => a.Id != b.Id ? a.Id.CompareTo(b.Id) : string.CompareOrdinal(a.Slot, b.Slot));
		faceTattooIndexTempList.Sort((a, b) => a.Id != b.Id ? a.Id.CompareTo(b.Id) : string.CompareOrdinal(a.Slot, b.Slot));
		
		// Drops cached textures beyond the new entry count so removed tattoos are no longer
		// applied; RemoveRange keeps the leading ones for reuse.
		if(_faceTattoos.Count > faceTattooIndexTempList.Count)
		{
			_faceTattoos.RemoveRange(faceTattooIndexTempList.Count, _faceTattoos.Count - faceTattooIndexTempList.Count);
		}

		if(_bodyTattoos.Count > bodyTattooIndexTempList.Count)
		{
			_bodyTattoos.RemoveRange(bodyTattooIndexTempList.Count, _bodyTattoos.Count - bodyTattooIndexTempList.Count);
		}

		// An existing texture is reloaded only when its name differs from the expected gender +
		// "_tattoo_" + id; otherwise a new texture is appended. The path is
		// Characters/Gender/Tattoos/AssetBundle plus the slot suffix. If Resources.Load returns
		// null, the old texture at that index stays, or nothing is appended. A list holding the
		// single "combined" texture from ApplyTattoos never matches, so index 0 is reloaded.
		for(int i = 0; i < faceTattooIndexTempList.Count; i++)
		{
			if(i < _faceTattoos.Count && _faceTattoos.Count > 0)
			{
				if(_faceTattoos[i].name != Singleton<GameFactory>.Instance.Gears.Find(it => it.Id == faceTattooIndexTempList[i].Id).Gender + "_tattoo_" + Singleton<GameFactory>.Instance.Gears.Find(it => it.Id == faceTattooIndexTempList[i].Id).Id)
				{
					Object loadResult = Resources.Load("Characters/" + Singleton<GameFactory>.Instance.Gears.Find(it => it.Id == faceTattooIndexTempList[i].Id).Gender + "/Tattoos/" + Singleton<GameFactory>.Instance.Gears.Find(it => it.Id == faceTattooIndexTempList[i].Id).AssetBundle + faceTattooIndexTempList[i].Slot, typeof(Texture2D));
					
					if(loadResult != null)
					{
						_faceTattoos[i] = Instantiate(loadResult) as Texture2D;
						_faceTattoos[i].name = Singleton<GameFactory>.Instance.Gears.Find(it => it.Id == faceTattooIndexTempList[i].Id).Gender + "_tattoo_" + Singleton<GameFactory>.Instance.Gears.Find(it => it.Id == faceTattooIndexTempList[i].Id).Id;
					}
				}
			}
			else
			{
				Object loadResult = Resources.Load("Characters/" + Singleton<GameFactory>.Instance.Gears.Find(it => it.Id == faceTattooIndexTempList[i].Id).Gender + "/Tattoos/" + Singleton<GameFactory>.Instance.Gears.Find(it => it.Id == faceTattooIndexTempList[i].Id).AssetBundle + faceTattooIndexTempList[i].Slot, typeof(Texture2D));
				
				if(loadResult != null)
				{
					Texture2D tattoo = Instantiate(loadResult) as Texture2D;
					tattoo.name = Singleton<GameFactory>.Instance.Gears.Find(it => it.Id == faceTattooIndexTempList[i].Id).Gender + "_tattoo_" + Singleton<GameFactory>.Instance.Gears.Find(it => it.Id == faceTattooIndexTempList[i].Id).Id;
					_faceTattoos.Add(tattoo);
				}
			}
		}
		
		// Same reuse rule as the face loop, applied to the body tattoos.
		for(int i = 0; i < bodyTattooIndexTempList.Count; i++)
		{
			if(i < _bodyTattoos.Count && _bodyTattoos.Count > 0)
			{
				if(_bodyTattoos[i].name != Singleton<GameFactory>.Instance.Gears.Find(it => it.Id == bodyTattooIndexTempList[i].Id).Gender + "_tattoo_" + Singleton<GameFactory>.Instance.Gears.Find(it => it.Id == bodyTattooIndexTempList[i].Id).Id)
				{
					Object loadResult = Resources.Load("Characters/" + Singleton<GameFactory>.Instance.Gears.Find(it => it.Id == bodyTattooIndexTempList[i].Id).Gender + "/Tattoos/" + Singleton<GameFactory>.Instance.Gears.Find(it => it.Id == bodyTattooIndexTempList[i].Id).AssetBundle + bodyTattooIndexTempList[i].Slot, typeof(Texture2D));
					
					if(loadResult != null)
					{
						_bodyTattoos[i] = Instantiate(loadResult) as Texture2D;
						_bodyTattoos[i].name = Singleton<GameFactory>.Instance.Gears.Find(it => it.Id == bodyTattooIndexTempList[i].Id).Gender + "_tattoo_" + Singleton<GameFactory>.Instance.Gears.Find(it => it.Id == bodyTattooIndexTempList[i].Id).Id;
					}
				}
			}
			else
			{
				Object loadResult = Resources.Load("Characters/" + Singleton<GameFactory>.Instance.Gears.Find(it => it.Id == bodyTattooIndexTempList[i].Id).Gender + "/Tattoos/" + Singleton<GameFactory>.Instance.Gears.Find(it => it.Id == bodyTattooIndexTempList[i].Id).AssetBundle + bodyTattooIndexTempList[i].Slot, typeof(Texture2D));
				
				if(loadResult != null)
				{
					Texture2D tattoo = Instantiate(loadResult) as Texture2D;
					tattoo.name = Singleton<GameFactory>.Instance.Gears.Find(it => it.Id == bodyTattooIndexTempList[i].Id).Gender + "_tattoo_" + Singleton<GameFactory>.Instance.Gears.Find(it => it.Id == bodyTattooIndexTempList[i].Id).Id;
					_bodyTattoos.Add(tattoo);
				}
			}
		}

		//create face and body
		if(headItemId >= 0)
		{
			// The head is replaced only when it is absent or its GameObject name differs from the
			// gear's AssetBundle; replacing it sets needsInit, which forces the torso and legs to
			// be recreated too.
			MGear head = Singleton<GameFactory>.Instance.Gears.Find(it => it.Id == headItemId);

			if(_head == null || _head.gameObject.name != head.AssetBundle)
			{
				if(_head)
				{
					Destroy(_head.gameObject);
				}

				if(_faceMaterial == null || _faceName != head.Gender + head.AssetBundle)
				_faceMaterial = CreateMaterial(
					"",
					BodyShader);

				_head = CreateItem(head.Gender + "/" + head.Group + "/" + head.AssetBundle, _faceMaterial, characterTransform, true, head.Id);

				needsInit = true;

				_faceName = head.Gender + head.AssetBundle;
			}

			// Face tattoos are applied on every build, even when the head is reused, because the
			// tattoo set may have changed.
			ApplyTattoos(_faceTattoos, _faceMaterial);
		}

		_faceName = bodyAssetPrefix;

		// Hair is built only when the body has a hair item and no gear covers the hair slot. The
		// expected name includes the hat type, so hair "h1" under a hat of type "type2" loads
		// h1_type2 and replaces an existing h1_type1.
		if(hairItemId >= 0 && !hasHeadGear)
		{
			// Colours come from the body's item channels, not from the gear.
			string[] channels = character.ItemList.Find(it => it.Id == hairItemId).Channels.Select(it => it.ToString()).ToArray();
			MGear hair = Singleton<GameFactory>.Instance.Gears.Find(it => it.Id == hairItemId);

			if(_hairs == null || _hairs.gameObject.name != hair.AssetBundle + "_" + hatType)
			{
				if(_hairs)
				{
					Destroy(_hairs.gameObject);
				}

				_hairMaterial = CreateMaterial(
					"",
					HairShader,
					channels);

				_hairs = CreateItem(hair.Gender + "/" + hair.Group + "/" + hair.AssetBundle + "_" + hatType, _hairMaterial, characterTransform, true);

			}
			
			// Recolours on every build with the same rule as ItemCompare, so a colour change alone
			// needs no new hair object.
			for (int i = 0; i < channels.Length; i++)
			{
				string colorName = "_Color" + (i + 1);
				
				if (_hairMaterial.HasProperty(colorName))
				{
					if(channels[i] == "0")
					{
						_hairMaterial.SetColor(colorName, new Color(1, 1, 1));
						continue;
					}

					if(Singleton<GameFactory>.Instance.Palette.ContainsKey(System.Convert.ToInt32(channels[i])))
					{
						_hairMaterial.SetColor(colorName, Singleton<GameFactory>.Instance.Palette[System.Convert.ToInt32(channels[i])]);
					}
					else
					{
						_hairMaterial.SetColor(colorName, new Color(1, 1, 1));
					}
				}
			}
		}

		// After Destroy, Unity's overloaded null check makes _hairs compare equal to null, so a
		// later build without head gear creates hair again.
		if(hasHeadGear)
		{
			if(_hairs)
			{
				Destroy(_hairs.gameObject);
			}
		}

		// Recreated from genderFolder/Body/prefix only when missing or when the prefix changed,
		// for example when a different head sets another ProcessingData.
		if(_bodyMaterial == null || bodyAssetPrefix != _bodyName)
		{
			_bodyMaterial = CreateMaterial(
				genderFolder + "/Body/" + bodyAssetPrefix,
				BodyShader);
		}
		
		// Applied before the material goes onto the existing torso and legs; with more than six
		// textures, this replaces _bodyTattoos with one combined texture.
		ApplyTattoos(
			_bodyTattoos,
			_bodyMaterial);

		if(_tors != null)
			_tors.GetComponent<SkinnedMeshRenderer>().material = _bodyMaterial;
			
		if(_legs != null)
			_legs.GetComponent<SkinnedMeshRenderer>().material = _bodyMaterial;
		
		_bodyName = bodyAssetPrefix;
		
		// The torso and legs are recreated when missing, when the wanted mesh name differs, or
		// when the head was rebuilt in this call.
		if(_tors == null || _tors.gameObject.name != torsPath || needsInit)
		{
			if(_tors)
				Destroy(_tors.gameObject);

			_tors = CreateItem(genderFolder + "/Body/" + torsPath, _bodyMaterial, characterTransform, true);
		}

		if(_legs == null || _legs.gameObject.name != legsPath || needsInit)
		{
			if(_legs)
				Destroy(_legs.gameObject);

			_legs = CreateItem(genderFolder + "/Body/" + legsPath, _bodyMaterial, characterTransform, true);
		}

		//return to default pose if there is a valid animator, and the reaction has been specified)
		Animator myAnimator = GetComponent<Animator>();
		// CrossFade's duration is normalized, so 0.05 blends over 5% of the target state's length;
		// an empty reaction leaves the current animation alone.
		if (myAnimator != null && !string.IsNullOrEmpty(reaction))
		{
			myAnimator.CrossFade(reaction, 0.05f);
			
		}
	}

	/// <summary>
	/// inout list of tattoo textures and an inout material
	/// automatically applies the tattoos to the material
	/// will combine multiple tattoos if need be.
	/// </summary>
	void ApplyTattoos(List<Texture2D> tattoos, Material material)
	{
		// Six material slots, _TatooTex1 to _TatooTex6, are available: up to six textures fill
		// them in order, and the rest are cleared to null.
		int tattooSlots = 6;
		if(tattoos.Count <= tattooSlots)
		{
			for(int i = 0; i < tattooSlots; i++)
			{
				int count = i + 1;
	            if (i < tattoos.Count)
				{
					material.SetTexture("_TatooTex" + count, tattoos[i]);
				}
				else
				{
					material.SetTexture("_TatooTex" + count, null);
				}
			}
		}
		else
		{
			// Above six, CombinedTattoo merges all textures into one, and the caller's list is
			// replaced in place by that single texture. For example, eight tattoos leave a
			// one-item list: slot 1 gets the combined texture and slots 2 to 6 are cleared.
			Texture2D combinedTexture
				= CombinedTattoo(tattoos, TatooCombinerShader);
			combinedTexture.name = "combined";
			tattoos.Clear();
			tattoos.Add(combinedTexture);
			for(int i = 1; i <= tattooSlots; ++i)
			{
				if(i > 1)
				{
					material.SetTexture("_TatooTex" + i, null);
				}
				else
				{
					material.SetTexture("_TatooTex" + i, combinedTexture);
				}
			}
		}
	}
}

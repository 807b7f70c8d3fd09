/*
 * Holds the catalogue of tile themes, characters, trails and cross-promotion entries, shared
 * through the static inst set in Awake. Lookups match entries by their enum type against the save
 * data in GM.inst.currentSaveData, which stores themes, skins and trails as ints. SetRandomTheme
 * restores or shuffles the active theme and pushes its materials onto the renderers wired under
 * Level Hookups, and GetBackground can blend in the previous theme. The random pickers start at a
 * random index and step through the list with wrap-around to skip an unwanted or owned entry.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Values are cast to and from the ints kept in save data, so reordering members changes what saved
/// numbers mean; Default is -1 and the rest count up from 0.
/// </summary>
public enum ThemeTypes {
  Default = -1,
  Hampsterdance,
  Crate,
  Springtime,
  Summer,
  Fall,
  Winter,
  Minecraft,
  Soccer_Boy,
  Kitchen,
  Library,
  Christmas,
  Maze,
  Newyears,
  Halloween,
  MexicoCarnival,
  FrenchCarnival,
  Basketball,
  Tennis,
  Bedroom,
  XmasSL,
  Parking,
  NewYork,
  Desert,
  Country,
  Scifi,
  Scifi2,
  VR,
  Barracks,
  Rave,
  MNF1, 
  MNF2,
  MNF3,
  MNF4,
  MNF5,
  MNF6,
  Random
}

[System.Serializable]
public class ThemeItem {
  public ThemeTypes type;
  public TileTheme theme;
  public Sprite icon;
}

[System.Serializable]
public class CrossPromoItem {
  public ThemeTypes[] Themes;
  public PlayerSkin[] Characters;
  public Sprite gameIcon;
  public string storeIOS = string.Empty;
  public string storeAndroid = string.Empty;
}

public class TM : MonoBehaviour {

  public static TM inst;
  public List<TileTheme> themeItems = new List<TileTheme>();
  public List<Character> players = new List<Character>();
  public List<PlayerTrail> playerTrails = new List<PlayerTrail>();
  public const int PLAY_THEME_ACHIEVEMENT_REQUIREMENT = 8;
  /// <summary>
  /// current reads themeItems through this index, so it must stay within range.
  /// </summary>
  public int currentIndex = 0;
  /// <summary>
  /// Theme that was active before the last shuffle, used by GetBackground while dithering.
  /// </summary>
  public TileTheme previous;

  public CrossPromoItem[] crossPromoItem;

  public TileTheme current {
    get { return themeItems[currentIndex]; }
  }

  /// <summary>
  /// themeItems must already hold at least one theme, since current reads index 0 here.
  /// </summary>
  private void Awake() {
    inst = this;
    currentIndex = 0;
    previous = current;
  }

  /// <summary>
  /// Keeps only owned skin ids that match some Character in players. If none match, the saved list
  /// is left as it was rather than emptied.
  /// </summary>
  public void CleanPlayerSkins() {
    List<int> newSkins = new List<int>();
    for (int i = 0; i < GM.inst.currentSaveData.ownedPSkins.Count; i++) {
      var q = players.Find((Character p) => (int)p.skinType == GM.inst.currentSaveData.ownedPSkins[i]);
      if (q != null)
        newSkins.Add(GM.inst.currentSaveData.ownedPSkins[i]);
    }

    if (newSkins.Count > 0) {
      GM.inst.currentSaveData.ownedPSkins = newSkins;
    }
  }

  public Color GetBackgroundColor() {
    return current.cameraBackgroundColor;
  }

  public void SetTheme(ThemeTypes t) {
    for (int i = 0; i < themeItems.Count; i++) {
      if (themeItems[i].themType == t) {
        currentIndex = i;
        break;
      }
    }
  }

  public void CycleTheme(bool cycle) {
  }

  int ditherCount;
  int ditherCount_Back;

  public Material GetBackground(int id) {
    // While the counter is positive, each call spends one count and returns the previous theme's
    // material when the roll from 0 to 9 is below 5, so about half the time.
    if (ditherCount_Back > 0) {
      int chance = UnityEngine.Random.Range(0, 10);
      --ditherCount_Back;

      if (chance < 5) {
        return previous.tilesBackgroundMaterial[id];
      } else {
        return current.tilesBackgroundMaterial[id];
      }
    } else {
      return current.tilesBackgroundMaterial[id];

    }
  }

  /// <summary>
  /// Returns null when no theme has this type.
  /// </summary>
  public TileTheme GetTheme(ThemeTypes type) {
    var q = themeItems.Find((TileTheme p) => p.themType == type);
    if (q != null) {
      return q;
    } else {
      return null;
    }
  }

  public TileTheme GetRandomTheme() {
    return themeItems[UnityEngine.Random.Range(0, themeItems.Count)];
  }

  ThemeTypes lastThemeChosen;
  public void SetRandomTheme() {
   
    // this makes sure new player has correct theme
    bool themeChanged = false;
    // Without shuffle, the active theme follows the saved choice, and materials are reapplied only
    // if it differs.
    if (!GM.inst.currentSaveData.shuffleTheme) {
      
      if(current.themType != GM.inst.currentSaveData.CurrentTheme) { 
        currentIndex = themeItems.IndexOf(themeItems.Find((TileTheme p) => p.themType == GM.inst.currentSaveData.CurrentTheme));
        themeChanged = true;
      }
    }
    else { 
      if (current != null)
        previous = current;

      int index = UnityEngine.Random.Range(0, GM.inst.currentSaveData.ownedThemes.Count);
      // Steps backwards with wrap-around until the pick differs from the last shuffled theme.
      // Example: with owned themes [2, 5], a last pick of 5 and a start index of 1, it moves to
      // index 0 and picks 2. With one owned theme the loop is skipped, so repeats are allowed.
      while (GM.inst.currentSaveData.ownedThemes.Count > 1 && (int)lastThemeChosen == GM.inst.currentSaveData.ownedThemes[index]) {
        index--;

        if (index < 0)
          index = GM.inst.currentSaveData.ownedThemes.Count - 1;
      }

      lastThemeChosen = (ThemeTypes)GM.inst.currentSaveData.ownedThemes[index];
      currentIndex = themeItems.FindIndex((TileTheme p) => p.themType == lastThemeChosen);
      themeChanged = true;
    }

    // Each renderer takes a fixed material slot: platform1 takes the first tough tile material,
    // and the others alternate between the first two base materials.
    if (themeChanged) {
      // Update main background + platform material 
      background.material = current.tilesBackgroundMaterial[0];

      platform1.material = current.baseTileMaterials_Tough[0];
      platform2.material = current.baseTileMaterial[0];
      platform3.material = current.baseTileMaterial[1];
      platform4.material = current.baseTileMaterial[0];
      platformMenu.material = current.baseTileMaterial[1];

      // World
      if (current.world_Medium != null) {
        // world_Tough_Mesh is indexed alongside world_Medium_Mesh, so it needs at least as many
        // entries.
        for (int i = 0; i < world_Medium_Mesh.Length; i++) {
          world_Medium_Mesh[i].material = current.world_Medium;
          world_Tough_Mesh[i].material = current.world_Tough;
        }
      }
    }
  }

  [Header("Level Hookups")]
  public Renderer background;
  public Renderer platform1;
  public Renderer platform2;
  public Renderer platform3;
  public Renderer platform4;
  public Renderer platformMenu;

  public Renderer[] world_Medium_Mesh;
  public Renderer[] world_Tough_Mesh;

  public Image menuBackground;

  /// <summary>
  /// Falls back to the first character when the skin is not found, whereas GetPlayer_Customise
  /// returns null.
  /// </summary>
  public Character GetPlayer(PlayerSkin type) {
    var q = players.Find((Character p) => p.skinType == type);
    if (q != null) {
      return q;
    } else {
      return players[0];
    }
  }

  public Character GetPlayer_Customise(PlayerSkin type) {
    var q = players.Find((Character p) => p.skinType == type);
    if (q != null) {
      return q;
    } else {
      return null;
    }
  }

  public PlayerTrail GetTrail_Customise(TrailType type) {
    var q = playerTrails.Find((PlayerTrail p) => p.trailType == type);
    if (q != null) {
      return q;
    } else {
      return null;
    }
  }

  TrailType lastTrailChosen;
  /// <summary>
  /// Uses the same backward wrap-around as the theme shuffle to avoid repeating the last trail when
  /// more than one is owned. The result is null if the chosen id matches no PlayerTrail.
  /// </summary>
  public PlayerTrail GetTrail_Random() {
    int index = UnityEngine.Random.Range(0, GM.inst.currentSaveData.ownedPTrails.Count);
    while (GM.inst.currentSaveData.ownedPTrails.Count > 1 && (int)lastTrailChosen == GM.inst.currentSaveData.ownedPTrails[index]) {
      index--;

      if (index < 0)
        index = GM.inst.currentSaveData.ownedPTrails.Count - 1;
    }

    lastTrailChosen = (TrailType)GM.inst.currentSaveData.ownedPTrails[index];

    return playerTrails.Find((PlayerTrail p) => (int)p.trailType == GM.inst.currentSaveData.ownedPTrails[index]);
  }


  public Character GetRandomPlayer(PlayerSkin ignoreType) {
    int index = UnityEngine.Random.Range(0, GM.inst.currentSaveData.ownedPSkins.Count);
    while (GM.inst.currentSaveData.ownedPSkins.Count > 1 && GM.inst.currentSaveData.ownedPSkins[index] == (int)ignoreType) {
      if (index > 0)
        index--;
      else
        index = GM.inst.currentSaveData.ownedPSkins.Count - 1;
    }

    // The first loop only skips ignoreType. This one tries up to Count−1 more entries, stepping
    // back with wrap-around, while the id has no Character or equals ignoreType. Example: with
    // owned skins [3, 5, 7], ignoring 5 and starting at index 1, it moves to index 0 and finds
    // skin 3.
    var q = players.Find((Character p) => (int)p.skinType == GM.inst.currentSaveData.ownedPSkins[index]);
    int tries = GM.inst.currentSaveData.ownedPSkins.Count;
    while (tries-- > 1 && (q == null || q.skinType == ignoreType)) {
      if (index > 0)
        index--;
      else
        index = GM.inst.currentSaveData.ownedPSkins.Count - 1;

      q = players.Find((Character p) => (int)p.skinType == GM.inst.currentSaveData.ownedPSkins[index]);
    }

    // If every try fails, it logs the ignored type and owned count and returns the first
    // character.
    if (q != null) {
      return q;
    } else {
      Debug.Log("Bang " + ignoreType + " " + GM.inst.currentSaveData.ownedPSkins.Count);
      return players[0];
    }
  }

  /// <summary>
  /// Returns the icon of the first cross-promo entry that lists this character, or null.
  /// </summary>
  public Sprite GetStoreIconByCharacter(PlayerSkin skin) {

    for (int i = 0; i < crossPromoItem.Length; i++) {
      for (int j = 0; j < crossPromoItem[i].Characters.Length; j++) {
        if (crossPromoItem[i].Characters[j] == skin)
          return crossPromoItem[i].gameIcon;
      }
    }

    return null;
  }

  /// <summary>
  /// Returns the Android store field of the first entry that lists the character, or null.
  /// </summary>
  public string GetStoreURLByCharacter(PlayerSkin skin) {
    for (int i = 0; i < crossPromoItem.Length; i++) {
      for (int j = 0; j < crossPromoItem[i].Characters.Length; j++) {
        if (crossPromoItem[i].Characters[j] == skin)
          return crossPromoItem[i].storeAndroid;
      }
    }

    return null;
  }

  public Sprite GetStoreIconByTheme(ThemeTypes theme) {
    for (int i = 0; i < crossPromoItem.Length; i++) {
      for (int j = 0; j < crossPromoItem[i].Themes.Length; j++) {
        if (crossPromoItem[i].Themes[j] == theme)
          return crossPromoItem[i].gameIcon;
      }
    }

    return null;
  }

  /// <summary>
  /// Returns the Android store field of the first entry that lists the theme, or null.
  /// </summary>
  public string GetStoreURLByTheme(ThemeTypes theme) {
    for (int i = 0; i < crossPromoItem.Length; i++) {
      for (int j = 0; j < crossPromoItem[i].Themes.Length; j++) {
        if (crossPromoItem[i].Themes[j] == theme)
          return crossPromoItem[i].storeAndroid;
      }
    }

    return null;
  }

  /// <summary>
  /// The index advances before each check, so a start at i visits i+1 onward with wrap-around and
  /// covers each trail exactly once. Example: with 4 trails and a start of 3, it checks 0, 1, 2, 3.
  /// TrailType.None means every trail is owned.
  /// </summary>
  public TrailType GetLockedTrailType() {
    int i = UnityEngine.Random.Range(0, playerTrails.Count);
    for (int j = 0; j < playerTrails.Count; j++) {
      i++;
      if (i >= playerTrails.Count) {
        i = 0;
      }

      if (!GM.inst.currentSaveData.DoesOwnTrail(playerTrails[i].trailType)) {
        return playerTrails[i].trailType;
      }

    }

    return TrailType.None;
  }

  /// <summary>
  /// Scans players the same way and returns PlayerSkin.Default when every skin is owned.
  /// </summary>
  public PlayerSkin GetLockedPlayerSkinType() {
    int i = UnityEngine.Random.Range(0, players.Count);
    for (int j = 0; j < players.Count; j++) {
      i++;
      if (i >= players.Count) {
        i = 0;
      }

      if (!GM.inst.currentSaveData.DoesOwnSkin(players[i].skinType)) {
        return players[i].skinType;
      }

    }

    return PlayerSkin.Default;
  }
}

/*
 * Declares a service where a GameObject can carry several string tags, added or removed singly or
 * by list, then looked up by tag or listed per object.
 */
using UnityEngine;
using System.Collections.Generic;

public interface ITagMaster {
  
  void Tag(GameObject gameObject, string tag);
  void Tag(List<GameObject> gameObjects, string tag);
  void PrintTagToGameObjects();
  void PrintGuidToTags();
  List<string> GetTags(GameObject gameObject);
  GameObject FindByTag(string tag);
  List<GameObject> FindAllByTag(string tag); 
  
  void UnTag(GameObject gameObject, string tag);
  void UnTag(List<GameObject> gameObjects, string tag);
  void ClearTags(GameObject gameObject);
  void ClearTags(List<GameObject> gameObjects);
  void Reset();
}

/*
 * Declares a registry mapping layer names to integer ids, from which inclusive or exclusive
 * LayerMasks are built.
 */
using UnityEngine;

public interface ILayerMaster {

  int GetLayer(string layerName);
  int AddLayer(string layerName);
  int RemoveLayer(string layerName);
  LayerMask GetInclusiveMask(int[] layerIds);
  LayerMask GetInclusiveMask(int layerId);
  LayerMask GetExclusiveMask(int[] layerIds);
  LayerMask GetExclusiveMask(int layerId);
  void Reset();
  void PrintLayers();
}

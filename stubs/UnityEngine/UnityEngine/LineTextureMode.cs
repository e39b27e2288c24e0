// Stand-in for UnityEngine.LineTextureMode.
namespace UnityEngine;

public enum LineTextureMode { Stretch, Tile, DistributePerSegment, RepeatPerSegment }

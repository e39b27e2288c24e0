// Stand-in for UnityEngine.Behaviour: the enabled flag and the Awake/OnEnable/OnDisable bookkeeping.
using System;

namespace UnityEngine;

public partial class Behaviour : Component
{
    internal bool _enabled = true;
    [NonSerialized] internal bool awoken, started, on;
    [NonSerialized] internal int order;
    public bool enabled { get => _enabled; set { if (_enabled == value) return; _enabled = value; if (go != null) Sync(go.live); } }
    public bool isActiveAndEnabled => on;
    internal void Sync(bool act)
    {
        if (act && !awoken)
        {
            awoken = true;
            PlayerLoop.Track(this);
            PlayerLoop.Send(this, 0);
            if (destroyed) return;
            act = go.live;
        }
        bool want = act && _enabled && awoken && !destroyed;
        if (want != on) { on = want; PlayerLoop.Send(this, want ? 1 : 6); }
    }
}

// Stand-in for the game's SerializableEntityStateType: a state type by name.
using System;

namespace EntityStates
{
    [Serializable]
    public partial struct SerializableEntityStateType
    {
        public string _typeName;
        Type cached;

        public SerializableEntityStateType(Type stateType) { cached = null; _typeName = null; this.stateType = stateType; }

        public Type stateType
        {
            get
            {
                if (cached != null || string.IsNullOrEmpty(_typeName)) return cached;
                cached = Type.GetType(_typeName);
                if (cached == null)
                    foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
                        if ((cached = asm.GetType(_typeName)) != null) break;
                return cached;
            }
            set
            {
                bool ok = value != null && typeof(EntityState).IsAssignableFrom(value) && !value.IsAbstract;
                cached = ok ? value : null;
                _typeName = ok ? value.AssemblyQualifiedName : "";
            }
        }

        public EntityState Instantiate()
        {
            Type t = stateType;
            return t == null ? null : (EntityState)Activator.CreateInstance(t);
        }
    }
}

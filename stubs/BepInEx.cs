// Plain stand-in of the BepInEx loader's plug-in types, for running the plug-in here.
using System;

namespace BepInEx
{
    [AttributeUsage(AttributeTargets.Class)]
    public class BepInPlugin : Attribute
    {
        public string GUID, Name, Version;
        public BepInPlugin(string GUID, string Name, string Version) { this.GUID = GUID; this.Name = Name; this.Version = Version; }
    }

    public class BaseUnityPlugin : UnityEngine.MonoBehaviour { }
}

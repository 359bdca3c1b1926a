// Stand-in for the game's engine API (the host is not on these machines): only the members this
// project calls, each working plainly on its own state.
using System.Collections.Generic;
using System.Linq;

namespace TaleWorlds.Library
{
    public struct Vec2
    {
        public float x, y;
        public Vec2(float x, float y) { this.x = x; this.y = y; }
        public override string ToString() => $"({x}, {y})";
    }

    public struct Vec3
    {
        public float x, y, z;
        public Vec3(Vec2 v) { x = v.x; y = v.y; z = 0; }
        public Vec2 AsVec2 => new Vec2(x, y);
    }
}

namespace TaleWorlds.Localization
{
    public class TextObject
    {
        private readonly string _value;
        public TextObject(string value) { _value = value; }
        // A leading "{=id}" names the translation; the text shown is what follows it.
        public override string ToString() => _value.StartsWith("{=") ? _value.Substring(_value.IndexOf('}') + 1) : _value;
    }
}

namespace TaleWorlds.ObjectSystem
{
    public abstract class MBObjectBase
    {
        protected MBObjectBase() { MBObjectManager.Instance.Objects.Add(this); }
    }

    public class MBObjectManager
    {
        // The host makes one manager a campaign; every game object registers itself in it.
        public static MBObjectManager Instance { get; set; } = new MBObjectManager();
        public readonly List<MBObjectBase> Objects = new List<MBObjectBase>();
        public List<T> GetObjectTypeList<T>() => Objects.OfType<T>().ToList();
    }
}

namespace TaleWorlds.Core
{
    public class SkillObject
    {
        public readonly string Name;
        public SkillObject(string name) { Name = name; }
    }

    public static class DefaultSkills
    {
        public static readonly SkillObject Trade = new SkillObject("Trade"), Steward = new SkillObject("Steward"),
            Medicine = new SkillObject("Medicine"), Engineering = new SkillObject("Engineering");
    }
}

namespace TaleWorlds.InputSystem
{
    public enum InputKey { F10 }

    public static class Input
    {
        // The host fills this with the keys released in the current frame.
        public static readonly HashSet<InputKey> ReleasedKeys = new HashSet<InputKey>();
        public static bool IsKeyReleased(InputKey key) => ReleasedKeys.Contains(key);
    }
}

namespace TaleWorlds.MountAndBlade
{
    public abstract class MBSubModuleBase
    {
        // The host calls this once a frame.
        public void ApplicationTick(float dt) => OnApplicationTick(dt);
        protected virtual void OnApplicationTick(float dt) { }
    }
}

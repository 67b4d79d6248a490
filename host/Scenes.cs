// The scenes that the scripts load by name. Each holds only what its scripts look up by name or
// tag, the components they cast to, the inspector values they index (blank art) and the prefabs
// they instantiate.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        public static void Build(string name)
        {
            switch (name)
            {
                case "MainMenu": Obj("GameDataController", typeof(GameDataController)); break;
                case "GamePlay": GamePlay(); break;
                case "Forest": case "Mine": Away(name); break;
                case "FriendGamePlay": FriendGamePlay(); break;
                case "GridMapGenerator": GridMapGenerator(); break;
                default: if (!Story(name)) throw new ArgumentException("no scene " + name); break;
            }
        }

        // An object in the scene, with its components; blank art fills their empty art fields.
        static GameObject Obj(string name, params Type[] components) { return Obj(name, "Untagged", Vector3.zero, components); }

        static GameObject Obj(string name, string tag, Vector3 position, params Type[] components)
        {
            var g = new GameObject(name) { tag = tag };
            g.transform.position = position;
            foreach (Type t in components) Blank(g.AddComponent(t));
            return g;
        }

        static T Get<T>(GameObject g) where T : Component { return g.GetComponent<T>(); }

        // Blank art for every empty Texture, AudioClip or Material field, named after it.
        static void Blank(Component c)
        {
            foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                if (f.GetValue(c) != null) continue;
                string art = c.GetType().Name + "." + f.Name;
                if (f.FieldType.IsAssignableFrom(typeof(Texture2D))) f.SetValue(c, new Texture2D(1, 1) { name = art });
                else if (f.FieldType == typeof(AudioClip)) f.SetValue(c, new AudioClip { name = art });
                else if (f.FieldType == typeof(Material)) f.SetValue(c, new Material { name = art });
            }
        }

        // An array of n blank textures, for an inspector field that the code indexes.
        static Texture2D[] Art(string name, int n)
        {
            return Enumerable.Range(0, n).Select(i => new Texture2D(1, 1) { name = name + i }).ToArray();
        }
    }
}

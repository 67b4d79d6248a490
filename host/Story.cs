// The story scenes (the opening story, the tutorial and the story player) and the objects of the
// days in GamePlay.
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        static bool Story(string name)
        {
            switch (name)
            {
                case "HowToPlay": Styled<HowToPlayScene>(Obj("HowToPlay", typeof(HowToPlayScene))); break;
                // Nothing loads the opening story by name; the host calls it BeginStory.
                case "BeginStory":
                    var begin = Styled<BeginStoryScene>(Obj("BeginStory", typeof(AudioSource), typeof(GUITexture), typeof(BeginStoryScene)));
                    begin.fadescreen = Get<GUITexture>(begin.gameObject);
                    begin.sound = Get<AudioSource>(begin.gameObject);
                    begin.clip = new[] { new AudioClip { name = "BeginStory.clip0" }, new AudioClip { name = "BeginStory.clip1" } };
                    // The four pictures, each with the "anim" clip that it plays on its own.
                    begin.img = Enumerable.Range(0, 4).Select(i =>
                    {
                        GameObject g = Obj("begining" + i, typeof(Animation));
                        Get<Animation>(g).clip = new AnimationClip { name = "anim" };
                        return Engine.Prefab(g);
                    }).ToArray();
                    break;
                case "StoryPlayer":
                    var bgm = Get<AudioSource>(Obj("BGM", typeof(AudioSource)));
                    Styled<StoryEventPlayer>(Obj("StoryDialogBox", typeof(StoryEventPlayer))).bgm = bgm;
                    Styled<EndYearCartoonPlayer>(Obj("EndYearCartoon", typeof(EndYearCartoonPlayer))).bgm = bgm;
                    break;
                default: return false;
            }
            return true;
        }

        // GamePlay's objects for the days: the story checker beside DataManager, the box behind the
        // time, the rain that the filter shows (found by name only while it falls) and the
        // fireflies of the night.
        static void Days()
        {
            GameObject.Find("DataManager").AddComponent<StoryEventChecker>();
            Obj("TimeBox", typeof(BoxTimeController));
            var filter = Get<FilterControl>(Obj("RainFilter", typeof(Renderer), typeof(FilterControl)));
            filter.rain = Obj("Rain", typeof(ParticleEmitter));
            Get<Renderer>(filter.gameObject).material = filter.mattRainFilter;
            Get<FireFlyControl>(Obj("FireFly", typeof(FireFlyControl))).fireFly = Enumerable.Range(0, 3).Select(i => Obj("FireFly" + i, typeof(ParticleEmitter))).ToArray();
        }

        // The script T on g, its GUIStyles given blank backgrounds named after them, so that the
        // screen tells its buttons apart.
        static T Styled<T>(GameObject g) where T : Component { return Styled(g.GetComponent<T>()); }

        static T Styled<T>(T c) where T : Component
        {
            foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
                if (f.GetValue(c) is GUIStyle s) s.normal.background = new Texture2D(1, 1) { name = c.GetType().Name + "." + f.Name };
            return c;
        }
    }
}

using UnityEngine;

namespace Host
{
    /// <summary>The pairs game: the table of cards, the card prefab, the effects, sounds and melodies.</summary>
    public static class PairsScenes
    {
        /// <summary>The card faces: sprite 0 is never dealt, so more than the largest level's 12 pairs.</summary>
        public static void Art() { Build.Sheet("Paru/Cards", 16); }

        /// <summary>A burst that destroys itself: pieces with rigid bodies under C_Anime, slower than 5, each burst drawn over the earlier ones.</summary>
        static GameObject Effect(string name, float y)
        {
            var go = Build.Obj(name, 0, y, -3);
            go.AddComponent<C_Anime>().maxSpeed = 5;
            go.AddComponent<IncreaseSortingOrder>();
            for (int i = 0; i < 3; i++) Build.Sprite(name + i, Build.Pic("Star", 30, 30), 0, y, -3, go.transform).gameObject.AddComponent<Rigidbody>();
            return Build.Prefab(go);
        }

        /// <summary>A tappable sprite with a 3D collider (Carte casts a 3D ray) and a sound.</summary>
        static GameObject Thing(string name, string tag, float x, float y)
        {
            var go = Build.Sprite(name, Build.Pic(name), x, y).gameObject;
            go.tag = tag;
            go.AddComponent<BoxCollider>();
            Build.Sound(go, name);
            return go;
        }

        public static void Pairs()
        {
            Build.Camera();
            var game = Build.Obj("Carte").AddComponent<Carte>();
            // Levels 0..6 (CarteLevelsOpen reaches Carte.maxOpenLevels = 6): columns and rows, the first
            // card centring the grid; the table's scale fits the grid on the screen.
            int[] grid = { 2, 2, 3, 2, 4, 2, 4, 3, 4, 4, 5, 4, 6, 4 };
            float[] scale = { 2f, 2f, 2f, 1.8f, 1.6f, 1.6f, 1.5f };
            game.arrayPepaElementsLevel = new Carte.PepaElements[7];
            game.arrayScale = new Vector3[7];
            for (int i = 0; i < 7; i++)
            {
                int h = grid[2 * i], v = grid[2 * i + 1];
                game.arrayPepaElementsLevel[i] = new Carte.PepaElements { countCarteH = h, countCarteV = v, Pos = new Vector2(-(h - 1) * 0.6f, -(v - 1) * 0.55f) };
                game.arrayScale[i] = new Vector3(scale[i], scale[i], 1);
            }
            game.level = 0;
            game.carte = Build.Obj("Table");
            game.objectsPoints = Build.Obj("Cards", 0, 0, 0, game.carte.transform);
            // Only a tween target: its tweens time the steps of the game.
            game.process = Build.Obj("Process");
            var card = Build.Obj("Card");
            var element = card.AddComponent<CarteElement>();
            card.AddComponent<BoxCollider2D>();
            element.rubashka = Build.Sprite("Back", Build.Pic("CardBack"), 0, 0, -0.01f, card.transform).gameObject;
            element.image = Build.Sprite("Face", null, 0, 0, 0.01f, card.transform);
            game.prefabCarte = Build.Prefab(card);
            game.anime1 = Effect("Burst", 0);
            game.efectsFinish = Effect("Fireworks", 2);
            game.ml_Particle1 = Build.Obj("Sparks", 0, 0, -3);
            for (int i = 0; i < 2; i++) Build.Obj("Spark" + i, 0, 0, -3, game.ml_Particle1.transform).AddComponent<ParticleSystem>();
            game.mv_audio = Build.Sound(game.gameObject, "cards");
            game.ml_audioClips.AddRange(new[] { Build.Clip("deal"), Build.Clip("turn"), Build.Clip("match"), Build.Clip("mismatch"), Build.Clip("pop") });
            game.mv_fon_melody = Build.Obj("Melody");
            for (int i = 0; i < 4; i++) Build.Sound(game.mv_fon_melody, "melody" + i, 60f).loop = true;
            Thing("Exit", "exit", -7.5f, 4);
            Thing("Anime", "anime", -7.5f, -3.5f);
            Thing("AnimeB1", "animeb", 7.5f, -3.5f);
            Thing("AnimeB2", "animeb", 7.5f, 3.5f);
        }
    }
}

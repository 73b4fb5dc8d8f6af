/*
 * Reads the level number from the active scene's name: it lowercases the name, strips "level" and
 * parses what is left, or returns -1 when "level" is absent.
 */
using UnityEngine.SceneManagement;

namespace Assets.Scripts.Levels
{
    public class LevelInfo
    {
        public static int GetCurrentLevel()
        {
            Scene current = SceneManager.GetActiveScene();
            string name = current.name.ToLower();
  
            if (name.Contains("level"))
            {
                name = name.Replace("level", string.Empty);
                // This throws when the remaining text is not a plain integer.
                return int.Parse(name);
            }

            return -1;
        }
    }
}

/*
 * One level's number and stars; passed means at least one star.
 */
using StartScene;
using UnityEngine;


namespace StartScene
{
	public class LevelData
	{
		public string levelName;
		public int index;
		public int starCount;

		public bool isPass
        {
			get {
				return starCount > 0;
			}
		}
	}
}

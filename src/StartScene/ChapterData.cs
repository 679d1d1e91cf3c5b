/*
 * Holds one chapter's ten level records and derives from them whether every level has stars and
 * how many stars the chapter has in total.
 */
using UnityEngine;

namespace StartScene
{
	public class ChapterData {

		public string chapterName;
		public int index;

		public LevelData[] allLevel = new LevelData[10];

		public bool isUnLock;

		public bool IsPass {
			get {
				foreach (LevelData temp in allLevel) {
					if (temp.starCount == 0) {
						return false;
					}
				}
				return true;
			}
		}

		public int ChapterStar {
			get {
				int cout = 0;
				foreach (LevelData temp in allLevel) {
					cout += temp.starCount;
				}
				return cout;
			}
		}

	}
}

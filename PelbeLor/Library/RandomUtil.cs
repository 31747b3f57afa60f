using System.Collections.Generic;
using System.Linq;

namespace PelbeLor.Library {
	public static class RandomUtil<T> {
		/// <summary>
		/// One draw with the weights as chances, e.g. weights 20 and 80 give the second item four
		/// times in five.
		/// </summary>
		public static T GenerateProbResult(List<KeyValuePair<T, int>> probabilities) {
			int draw = UnityEngine.Random.Range(0, probabilities.Sum(pair => pair.Value));
			foreach (KeyValuePair<T, int> pair in probabilities) {
				if (draw < pair.Value) {
					return pair.Key;
				}
				draw -= pair.Value;
			}
			return default(T);
		}
	}
}

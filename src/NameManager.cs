/*
 * Produces random display names from a newline-separated text resource. It avoids the five most
 * recently used names and then randomly restyles each one. Init must run before any name is
 * requested.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;

public static class NameManager {	
	
	static string[]
		baseNames;
	
	static string[]
		xxDecorators = new string[5] {
			"xXx",
			"Xx",
			"xX",
			"x",
			"X"
		},
		ooDecorators = new string[5] {
			"oOo",
			"Oo",
			"oO",
			"o",
			"O"
		};
	
	static Queue<string>
		lastUsedNames = new Queue<string>();
	
	public static void Init() {
		baseNames = (Resources.Load("Common/Text/names") as TextAsset).text.Split(new char[] {'\n'});
	}
				
	public static string[] GetRandomNames(int count) {
		string[] names = new string[count];
		for(int i = 0; i < count; i++) {
			names[i] = GetRandomName();
		}
		return names;
	}
	
	public static string GetRandomName() {
		string name;
		// Redraws recent names, but gives up once the queue is as long as the list, so a list of
		// five or fewer names cannot loop forever.
		do {
			name = baseNames.GetRandom();
		} while(lastUsedNames.Contains(name) && 
			lastUsedNames.Count < baseNames.Length);
		lastUsedNames.Enqueue(name);
		if(lastUsedNames.Count > 5)
			lastUsedNames.Dequeue();

		return DecorateName(name);
	}
	
	public static string DecorateName(string name) {
		StringBuilder sBuilder = new StringBuilder();
		// About 1 in 10 names get random per-letter capitals; of the rest, 1 in 3 capitalise
		// either the first or the last letter.
		if(Random.Range(0,10) == 0) {
			char[] chars = name.ToCharArray();
			for(int i = 0; i < chars.Length; ++i) {
				if(Random.Range(0,2) == 0)
					sBuilder.Append(char.ToUpper(chars[i]));
				else
					sBuilder.Append(chars[i]);
			}
		}
		else if(Random.Range(0,3) == 0)  {
			sBuilder.Append(name);			
			if(Random.Range(0,2) == 0)
				sBuilder[0] = char.ToUpper(sBuilder[0]);
			else
				sBuilder[sBuilder.Length-1] = char.ToUpper(sBuilder[sBuilder.Length-1]);							
		}
		else {
			sBuilder.Append(name);
		}
		// 1 in 8 get a number from 1 to 2013 appended, because the upper bound of Random.Range is
		// exclusive.
		if(Random.Range(0,8) == 0)
			sBuilder.Append(Random.Range(1,2014));

		if(Random.Range(0,10) == 0) {
			string deco;
			// 1 in 10 are wrapped in the same decorator at both ends, taken from the o set 1 time
			// in 4.
			if(Random.Range(0,4) == 0)
				deco = ooDecorators.GetRandom();
			else
				deco = xxDecorators.GetRandom();
			sBuilder.Insert(0,deco).Append(deco);
		}
		return sBuilder.ToString();
	}
}

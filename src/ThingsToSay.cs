/*
 * Holds the shared list of conversation lines. The list is static, so WordBattle shuffles it in
 * place and every reader sees the shuffled order.
 */
using System.Collections.Generic;
using UnityEngine;

public class ThingsToSay : MonoBehaviour
{
	public static List<string> lines = new List<string>() {
		"DID YOU SEE THE GAME LAST NIGHT",
		"MONDAYS AM I RIGHT",
		"HOW ABOUT THAT WEATHER",
		"HOW IS IT HANGING",
        "LOL",
        "HOW ARE YOU DOING",
		"WHAT UP",
		"SO WHAT DO YOU DO",
		"BREXIT EH",
		"WHAT IS UP WITH THAT TRUMP GUY",
		"MORE FISH IN THE SEA",
		"SEEN ANY GOOD FILMS LATELY",
		"I NEED A VACATION",
        "WORKING HARD OR HARDLY WORKING",
		"LIFE IS HARD",
		"IT IS WHAT IT IS",
		"HOW WAS THE TRAFFIC",
		"WHERE ARE YOU FROM",
		"LOOKS LIKE RAIN",
		"WHAT WAS THE REF THINKING",
		"HOW ARE THE KIDS",
        "BETTER LATE THAN NEVER",
		"HAHA YEAH",
        "I KNOW RIGHT",
        "DID YOU HEAR ABOUT THE THING"
	};

	static void Shuffle()
    {
    }
}

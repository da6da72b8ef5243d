/*
 * Declares a seven-member enum; values count up from zero in declaration order.
 */
using UnityEngine;

namespace FenveFen
{
	public enum Scenes
	{
		InitScene,
		OBTAVEL_Splash,
		Intro,
		Push,
		PlayGround_Meteor,
		PlayGround_Water,
		PlayGround_Spiders
	}
}

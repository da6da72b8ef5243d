/*
 * Loads a scene when the button is pressed. A "Mission" tag sets the skip flag for the intro
 * buttons first. A "Restart" tag replaces the inspector target with the playground that matches
 * the stored threat. Any other button goes to target unchanged.
 */
using UnityEngine;

using FenveFen;

public class GoToSceneButton : MonoBehaviour 
{
	public Scenes target;
	public void GoToScene()
	{
		if(gameObject.tag.Equals("Mission"))
			BufferManager.SetVar(BufferManager.Vars.IntroSkipButtons, true);

		if(gameObject.tag.Equals("Restart"))
		{
			object threat = BufferManager.GetVar(BufferManager.Vars.ThreatType);
			// With no stored threat, or a threat not listed below, the target set in the inspector
			// is used.
			if(threat != null)
			{
				GD.Threat t = (GD.Threat)threat;
				switch(t)
				{
				case GD.Threat.fire:
					target = Scenes.PlayGround_Meteor;
					break;
				case GD.Threat.water:
					target = Scenes.PlayGround_Water;
					break;
				case GD.Threat.spider:
					target = Scenes.PlayGround_Spiders;
					break;
				}
			}
		}

		SceneLoader.Instance.SwitchToScene(target, SceneLoader.TransitionMethod.Default, -1f);
	}
}

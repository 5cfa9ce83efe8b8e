using UnityEngine;

public class SceneDisplayAndSwitcher : MonoBehaviour {
	
	/***** Put this script on a GameObject (MainCamera works well for this), then:
	 *  When the scene that is assigned to SceneDisplayName.Build Index is run:
	 *  - the on-screen GUI text for when the scene is running will appear and display the SceneDisplayName string.
	 *  - the on-screen Next button will take you to the scene with that build index.
	 *  - the on-screen Previous button will take you to the scene with that build index.
	 *  
	 *  So, you can add this script to all the scenes in your game and use each instance on each scene to navigate between your scenes
	 *  without disrupting the gameplay of each scene!
	 *  
	 *  Give the SceneDisplayName string a name that is in some way relevant to the scene build index in which the script is running.
	 *  (Scene01,Scene02 or Intro or Level01 or MenuScreen1 or what ever suits your naming conventions best)
	 *  
	 *  Change the int variables:
	 *  for PreviousScene and NextScene to reflect the build index of the scenes you want to switch between
	 *  when the Buttons are clicked.
	 */
public int PreviousScene;
	public string SceneDisplayName = "Scene01";
	public int NextScene = 2;
	
#region Monobehaviour Functions
	
	/// <summary>
	/// Draws the buttons and text box for your scene switching needs!
	/// </summary>
	void OnGUI()
	{
		GUI.Box(new Rect(10, 10, 200, 75), "Current Scene:\n" + SceneDisplayName);
		if(GUI.Button(new Rect(20, 55, 80, 20), "Previous"))
		{
			Application.LoadLevel(PreviousScene);
		}
		
		if(GUI.Button(new Rect(120, 55, 80, 20), "Next"))
		{
			Application.LoadLevel(NextScene);
		}
	}
	
#endregion
}

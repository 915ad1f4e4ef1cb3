using UnityEngine;
using UnityEngine.UI;

public class TutorialPanelModel : PopupModel 
{
	
	
}

/// <summary>
/// Empty model component that BeggarPopupControl fetches with GetComponent.
/// </summary>
public class BeggarPopupModel : PopupModel
{

}

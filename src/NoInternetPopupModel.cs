/// <summary>
/// Empty model component paired with the no-internet popup view.
/// </summary>
public class NoInternetPopupModel : PopupModel
{
}

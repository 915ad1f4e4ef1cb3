/*
 * Model for the name editor, holding only the inherited visibility flag.
 */
using UnityEngine;

public class NameEditorModel : PopupModel 
{
}

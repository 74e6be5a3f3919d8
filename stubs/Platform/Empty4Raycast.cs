// Stand-in for the app's Empty4Raycast UI graphic: it draws nothing but takes raycasts (clicks).
using UnityEngine.UI;

public class Empty4Raycast : MaskableGraphic
{
}

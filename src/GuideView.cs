/// <summary>
/// The guide scene's hints; GameControll.CreateControl switches it off in every other scene.
/// </summary>
public class GuideView : PanelBase<GuideView>
{
}

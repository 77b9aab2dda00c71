/// <summary>
/// Pop-up that shows the promotion of another game.
/// </summary>
public class CrossPromoPanel : PopUpPanel
{
	public UILabel titleLabel;
	public UILabel contentLabel;
	public UISprite promoSprite;

	public void Init()
	{
		titleLabel.text = (string)JsonDownloader.instance.crossPromoDict["title"];
		contentLabel.text = (string)JsonDownloader.instance.crossPromoDict["content"];
		promoSprite.spriteName = (string)JsonDownloader.instance.crossPromoDict["sprite"];
	}
}

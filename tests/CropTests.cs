using System.IO;
using com.sytelor;
using Xunit;

// Job 19: crops of a product picture in the room view's product details; rules of CullPictureInfoManager.
public class CropTests
{
	[Fact]
	public void FiveShownCropsAProductDeleteOnlyHidesAndAllIsReadBackAfterARestart()
	{
		TestGame.Start();
		CullPictureInfoManager.Clean();
		for (int i = 0; i < 6; i++) CullPictureInfoManager.AddToList("101", 100 * i, 50, i, 10, 20);
		CullPictureInfoManager.AddToList("102", 300, 300, 0, 30, 30);
		Assert.Equal(5, CullPictureInfoManager.FindShowListById("101").Count);
		Assert.False(CullPictureInfoManager.CheckMaxCount("101"));
		Assert.True(CullPictureInfoManager.CheckMaxCount("102"));

		CullPictureInfoManager.DeleteItemInList("101", 2);
		CullPictureInfoManager.DeleteItemInList("101", 7);
		Assert.Equal(new[] { 0, 1, 3, 4 }, CullPictureInfoManager.FindShowListById("101").ConvertAll(c => c.index));
		Assert.Equal(5, CullPictureInfoManager.FindListById("101").Count);
		CullPictureInfoManager.AddToList("101", 700, 70, 5, 10, 20);
		Assert.Equal(new[] { 0, 1, 3, 4, 5 }, CullPictureInfoManager.FindShowListById("101").ConvertAll(c => c.index));
		CullPictureInfoManager.Save();

		CullPictureInfoManager.Clean();
		Assert.True(File.Exists(AppConfig.User_DataDirectory + "CullPictureInfoManager.json"));
		var all = CullPictureInfoManager.FindListById("101");
		Assert.Equal(new[] { true, true, false, true, true, true }, all.ConvertAll(c => c.isShow));
		Assert.Equal((700, 70, 5, 10, 20), (all[5].width, all[5].height, all[5].index, all[5].realWidth, all[5].realHeight));
		Assert.Single(CullPictureInfoManager.FindShowListById("102"));
	}
}

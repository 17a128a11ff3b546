using UnityEngine;

/// <summary>
/// Opens the native share sheet with a screenshot attached.
/// </summary>
public class brasania_NP_Sharing : MonoBehaviour {
	
	public string m_AppName;
	
	public brasania_GameLogic m_GameLogic;

	public void ShareApp(){
		
		//create a share sheet
		VoxelBusters.NativePlugins.ShareSheet _shareSheet	= new VoxelBusters.NativePlugins.ShareSheet();
		
		//set the text to share
		_shareSheet.Text				= string.Format("Check out {0}\nhttps://app.example/get", m_AppName);
		//attach a image
		_shareSheet.AttachScreenShot();
		
		//should set image position
		NPBinding.UI.SetPopoverPointAtLastTouchPosition();
		//show share view
		NPBinding.Sharing.ShowView (_shareSheet, finishedSharing);
		
	}

	/// <summary>
	/// The result is ignored, so a cancelled share is handled the same as a completed one.
	/// </summary>
	void finishedSharing(VoxelBusters.NativePlugins.eShareResult _result){
		print ("Done sharing");
	}
	
	public void ShareScore(){
		
		//create a share sheet
		VoxelBusters.NativePlugins.ShareSheet _shareSheet	= new VoxelBusters.NativePlugins.ShareSheet();
		
		//set the text to share
		_shareSheet.Text				= string.Format("Just scored {0} in {1}:\nhttps://app.example/get", m_GameLogic.m_CurrentScore, m_AppName);
		//attach a image
		_shareSheet.AttachScreenShot();
		
		//should set image position
		NPBinding.UI.SetPopoverPointAtLastTouchPosition();
		//show share view
		NPBinding.Sharing.ShowView (_shareSheet, finishedSharing);
		
	}
}

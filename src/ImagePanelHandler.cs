/*
 * Builds a grid of locked media slots and unlocks them as ids arrive. GenerateImageList adds one
 * big-grid entry, one small-grid icon and one locked record per item in the same order, so with
 * empty containers a record's list index is also its child index in both. Notify and
 * UpdateImageList find records by id and load the matching children; Notify also starts the
 * highlight blink while the panel is closed, and OnPanelClicked stops it.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class ImagePanelHandler : MonoBehaviour {

    //Prefabs
    public GameObject imagePrefab;
    public GameObject imageIcon;

	//Image Containers
	public Transform smallGridContainer;
    public Transform bigGridContainer;

    //Medias
    private List<Network.Request.Unlock> imageList;
    private List<Network.Request.Unlock> unlockImageList;
    private List<Network.Request.Unlock> lockImageList;

	//Panel State
	private enum PanelStat
	{
		NoImage,
		NewImage,
		AllDone
	}
    private PanelStat panelStat;

	//Image Highlight
	public HighLight highLight;
    public Image BigScrollImage;
    public ScrollRect smallGridScrollRect;

	//Visibility State
	private enum VisibilityStat
	{
		Closed,
		Open
	}
	private VisibilityStat currentVisibility;
	
	
	void Start() {
		imageList = new List<Network.Request.Unlock>();
		unlockImageList = new List<Network.Request.Unlock> ();
		lockImageList = new List<Network.Request.Unlock> ();
	}
	
	/*
	 * Generating Image List
	 */
	public void GenerateImageList( NetworkManager.MediaList medias ) {
		for( int i=0; i<medias.data.Count; i++ ) {
			GameObject imagePrefab_GO = Instantiate( imagePrefab );
			imagePrefab_GO.transform.SetParent( bigGridContainer, false );

			GameObject imageIcon_GO = Instantiate( imageIcon );
			imageIcon_GO.transform.SetParent( smallGridContainer, false );

			Network.Request.Unlock newImage = new Network.Request.Unlock();
			newImage.id = medias.data[i].id;
			newImage.description = medias.data [i].description;
			newImage.long_description = medias.data [i].long_description;
			newImage.table = "media";

			// Records are never removed, which keeps index i matched to child i of both
			// containers.
			lockImageList.Add( newImage );
		}
    }
	
	/*
	 * Task Arrived
	 */
	public void Notify(Network.Request.Unlock unlock) {
        // Only the first record with the id is handled and an unknown id does nothing; the stored
        // record, not the incoming one, supplies the description.
        for(int i=0; i<lockImageList.Count; i++ ) {
			//Condition will be checked with lock image list
			if( lockImageList[i].id.CompareTo( unlock.id ) == 0 ) {
				panelStat = PanelStat.NewImage;
				unlockImageList.Add( unlock );
				OnNewImageArrived( i, lockImageList[i] );
				if ( currentVisibility == VisibilityStat.Open ) {
					highLight.StopHighLight();
					panelStat = PanelStat.AllDone;
				} else {
					highLight.StartHighLight();
				}
				break;
			}
		}
	}
	
	/*
	 * Change image reference from lock to unlock image
	 */
	void OnNewImageArrived( int index, Network.Request.Unlock unlock ) {
		smallGridContainer.GetChild(index).GetComponent<TaskIcon>().OnTaskArrived();
		bigGridContainer.GetChild(index).GetComponent<Imagelist>().SetImage(unlock.description);

		// With 10 icons, index 3 is below 5 and scrolls the small grid to the top; index 7 scrolls
		// it to the bottom.
		if( index < (smallGridContainer.childCount/2) )
			smallGridScrollRect.verticalNormalizedPosition = 1f;
		else 
			smallGridScrollRect.verticalNormalizedPosition = 0f;
	}
	
	
	/*
	 * Called from server update images with id
	 */
	public void UpdateImageList( int index ) {
		// Same id lookup as Notify, without touching the highlight or the panel state.
		for(int i=0; i<lockImageList.Count; i++ ) {
			if( lockImageList[i].id.CompareTo( index ) == 0 ) {
				unlockImageList.Add( lockImageList[i] );
				OnNewImageArrived( i, lockImageList[i] );
				break;
			}
		}
	}
	
	
	public void OnPanelClicked() {
		BigScrollImage.raycastTarget = true;
		currentVisibility = VisibilityStat.Open;
		if( panelStat == PanelStat.NewImage ) {
			highLight.StopHighLight();
			panelStat = PanelStat.AllDone;
		}
	}

	public void OnClosed() {
		BigScrollImage.raycastTarget = false;
		currentVisibility = VisibilityStat.Closed;
	}
}

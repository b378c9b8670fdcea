using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.EventSystems;

public class Tooltip : MonoBehaviour
{
	private static Tooltip instance;

	[SerializeField] protected RectTransform tooltipPanel;	// the panel that shows all the tooltip info
	[SerializeField] protected TextMeshProUGUI tooltipName;	// the gameobject that shows the name of the given tooltip
	[SerializeField] private float minDistanceFromTop = 10.0f;
	[SerializeField] private float minDistanceFromRight = 10.0f;
	[SerializeField] private float distanceFromCursor = 10.0f;

	private bool isHovering;

	public static Tooltip Instance
	{
		get { return instance; }
	}

	// Make other instances obsolete and use this instance only
	private void Awake()
	{
		// Only the first Tooltip is kept; any later one destroys its own GameObject, and Instance
		// is never cleared.
		if(instance == null)
		{
			instance = this;
		}
		else if(instance != this)
		{
			Destroy(this.gameObject);
		}
	}

	// Update is called once per frame
	private void Update()
	{

	}

	// Show the tooltip with the relevant information coming in as strings
	public void ShowTooltip(List<string> args, RectTransform rect)
	{
		// Sets the x and y value of the tool tip panel to be positioned at the center-bottom
		float posX = rect.position.x - rect.pivot.x * rect.rect.width + rect.rect.width/2;
		// The panel is placed 5 units below the rect's bottom edge.
		float posY = rect.position.y - rect.pivot.y * rect.rect.height - 5f;
		tooltipPanel.position = new Vector3(posX, posY, 0);
		
		// Display the tooltip information
		DisplayInfo(args);
		tooltipPanel.gameObject.SetActive(true);

		// if the screen is being enabled in the same frame as the mouse button being up
		// 		it causes it to not work and the screen to be too large, 
		// 		disabling it during one frame fixes that issue for future renderings
		tooltipPanel.gameObject.SetActive(false);
		tooltipPanel.gameObject.SetActive(true);
	}

	// Hide the tooltip
	public void HideTooltip()
	{
		tooltipPanel.gameObject.SetActive(false);
	}

	// Display the incoming strings within the tooltip to be used
	protected void DisplayInfo(List<string> args)
	{
		// Only the first string is shown; an empty list throws here.
		tooltipName.text = args[0];
	}
}

using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class TooltipUser : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
	[SerializeField] private Tooltip tooltipType;
	[SerializeField] private List<string> itemStrings;	// Use variation of this class to utilize this variable

	// Set the strings
	public void SetStrings(List<string> args)
	{
		itemStrings = args;
	}

	// On mouse enter
	public void OnPointerEnter(PointerEventData eventData)
	{
		// Shows the tooltip
		Tooltip.Instance.ShowTooltip(itemStrings, this.GetComponent<RectTransform>());
	}

	// On mouse exit
	public void OnPointerExit(PointerEventData eventData)
	{
		// Hides the tooltip
		Tooltip.Instance.HideTooltip();
	}
}

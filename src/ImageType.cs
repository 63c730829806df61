/*
 * Lists the three kinds of image, valued 0 to 2 in order.
 */
using UnityEngine;

public enum ImageType
{
	RuleThumbnail,
	LabThumbnail,
	NameImage,
}

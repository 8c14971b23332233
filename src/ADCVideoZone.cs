using System;


/// <summary>
/// ADC video zone.
/// </summary>
public class ADCVideoZone
{
	/// <summary>
	/// Type of the zone.
	/// </summary>
	public ADCVideoZoneType zoneType = 0;
	/// <summary>
	/// The zone identifier.
	/// </summary>
	public string zoneId = string.Empty;
	
	/// <summary>
	/// Initializes a new instance of the <see cref="ADCVideoZone"/> class.
	/// </summary>
	/// <param name="newZoneId">New zone id.</param>
	/// <param name="newVideoZoneType">New video zone type.</param>
	public ADCVideoZone(string newZoneId, ADCVideoZoneType newVideoZoneType)
	{
		// Both values are stored as given, so a null or empty zone id is kept.
		zoneId = newZoneId;
		zoneType = newVideoZoneType;
	}	
}

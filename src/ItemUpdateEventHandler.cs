/// <summary>
/// Callback signature that takes one Item slot component and returns nothing.
/// </summary>
public delegate void ItemUpdateEventHandler(Item item);

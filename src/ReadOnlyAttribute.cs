using UnityEngine;

/// <summary>
/// Marks an inspector field as shown but not editable; the drawer is editor code.
/// </summary>
public class ReadOnlyAttribute : PropertyAttribute
{
}

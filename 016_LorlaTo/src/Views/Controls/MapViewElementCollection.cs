/*
 * Declares the delegate type for handlers taking MapViewElementCollectionEventArgs.
 */
using System.Runtime.CompilerServices;

namespace LorlaTo.Views.Controls;

public delegate void MapViewElementCollectionEventHandler(object sender, MapViewElementCollectionEventArgs args);

using System.Collections;
using System.Collections.Generic;

using BaseFramework.Exceptions;

namespace LorlaTo.Controls;

/// <summary>
/// <para><see cref="MapViewElementCollection" /> represents a collection of <see cref="MapViewElement" /> objects
/// that belong to a <see cref="MapView" /> control.</para>
/// </summary>
public class MapViewElementCollection : IList<MapViewElement>, IReadOnlyList<MapViewElement>
{
   private readonly List<MapViewElement> m_Elements;

   public event MapViewElementEventHandler Added;
   public event MapViewElementEventHandler Removed;

   /// <summary>
   /// <para>Gets the number of <see cref="MapViewElement" /> objects in the <see
   /// cref="MapViewElementCollection" />.</para>
   /// </summary>
   public int Count => m_Elements.Count;

   /// <summary>
   /// <para>Gets a value indicating whether the <see cref="MapViewElementCollection" /> is read-only.</para>
   /// </summary>
   /// <value>
   /// <para><see langword="true" /> if the <see cref="MapViewElementCollection" /> is read-only; otherwise,
   /// <see langword="false" />.</para>
   /// </value>
   /// <remarks>
   /// <para>This property always returns <see langword="false" />.</para>
   /// </remarks>
   public bool IsReadOnly => false;

   /// <summary>
   /// <para>Gets or sets the element at the specified index in the <see cref="MapViewElementCollection" />.</para>
   /// </summary>
   /// <param name="index">
   /// <para>The zero-based index of the element to get or set.</para>
   /// </param>
   /// <exception cref="ParameterException">
   /// <para><paramref name="index" /> is not in the valid range.</para>
   /// </exception>
   public MapViewElement this[int index]
   {
      get
      {
         // Reads and writes need an existing slot, so index equal to Count is rejected here,
         // unlike Insert.
         if (index < 0 || m_Elements.Count <= index)
            throw new ParameterException(nameof(index), index);

         return m_Elements[index];
      }
      set
      {
         if (index < 0 || m_Elements.Count <= index)
            throw new ParameterException(nameof(index), index);

         if (value == null)
            throw new PropertyAssignmentException(value, "Item");

         // Replacing a slot is reported as a removal of the old element followed by an addition of
         // the new one, so listeners need no separate replace notice.
         MapViewElementEventArgs args = new(m_Elements[index]);
         OnRemoved(args);

         m_Elements[index] = value;

         args = new(value);
         OnAdded(args);
      }
   }

   /// <summary>
   /// <para>Initializes a new instance of the <see cref="MapViewElementCollection" /> class.</para>
   /// </summary>
   public MapViewElementCollection()
   {
      // Starting capacity only; the list still grows past 50 elements.
      m_Elements = new(50);
   }

   public IEnumerator<MapViewElement> GetEnumerator()
   {
      return m_Elements.GetEnumerator();
   }

   IEnumerator IEnumerable.GetEnumerator()
   {
      return m_Elements.GetEnumerator();
   }

   /// <summary>
   /// <para>Determines whether an element is in the <see cref="MapViewElementCollection" />.</para>
   /// </summary>
   /// <param name="element">
   /// <para>The element to locate in the <see cref="MapViewElementCollection" />.</para>
   /// </param>
   /// <returns>
   /// <para><see langword="true" /> if element is found in the <see cref="MapViewElementCollection" />; otherwise,
   /// <see langword="false" />.</para>
   /// </returns>
   /// <exception cref="ParameterException">
   /// <para><paramref name="element" /> is <see langword="null" />.</para>
   /// </exception>
   public bool Contains(MapViewElement element)
   {
      if (element == null)
         throw new ParameterException(nameof(element), element);

      // Uses the element's equality, so a duplicate reference counts as present.
      return m_Elements.Contains(element);
   }

   /// <summary>
   /// <para>Determines the index of a specific element in the <see cref="MapViewElementCollection" />.</para>
   /// </summary>
   /// <param name="element">
   /// <para>The element to locate in the <see cref="MapViewElementCollection" />.</para>
   /// </param>
   /// <returns>
   /// <para>The index of element if found in the list; otherwise, -1.</para>
   /// </returns>
   /// <exception cref="ParameterException">
   /// <para><paramref name="element" /> is <see langword="null" />.</para>
   /// </exception>
   public int IndexOf(MapViewElement element)
   {
      if (element == null)
         throw new ParameterException(nameof(element), element);

      return m_Elements.IndexOf(element);
   }

   /// <summary>
   /// <para>Inserts an element to the <see cref="MapViewElementCollection" /> at the specified index.</para>
   /// </summary>
   /// <param name="index">
   /// <para>The zero-based index at which element should be inserted.</para>
   /// </param>
   /// <param name="element">
   /// <para>The object to insert into the <see cref="MapViewElementCollection" />.</para>
   /// </param>
   /// <exception cref="ParameterException">
   /// <para><paramref name="index" /> is not in the valid range.</para>
   /// <para>- or -</para>
   /// <para><paramref name="element" /> is <see langword="null" />.</para>
   /// </exception>
   public void Insert(int index, MapViewElement element)
   {
      // Index equal to Count is allowed and appends at the end.
      if (index < 0 || m_Elements.Count < index)
         throw new ParameterException(nameof(index), index);

      if (element == null)
         throw new ParameterException(nameof(element), element);

      // The notice arguments are built before inserting, so a null element fails before the list
      // is touched.
      MapViewElementEventArgs args = new(element);
      m_Elements.Insert(index, element);
      OnAdded(args);
   }

   /// <summary>
   /// <para>Removes the <see cref="MapViewElement" /> item at the specified index from the <see
   /// cref="MapViewElementCollection" />.</para>
   /// </summary>
   /// <param name="index">
   /// <para>The zero-based index of the element to remove.</para>
   /// </param>
   /// <exception cref="ParameterException">
   /// <para><paramref name="index" /> is not in the valid range.</para>
   /// </exception>
   public void RemoveAt(int index)
   {
      if (index < 0 || m_Elements.Count <= index)
         throw new ParameterException(nameof(index), index);

      // The element is read before removal so the Removed notice can name it.
      MapViewElement element = m_Elements[index];
      m_Elements.RemoveAt(index);

      MapViewElementEventArgs args = new(element);
      OnRemoved(args);
   }

   /// <summary>
   /// <para>Copies the entire <see cref="MapViewElementCollection" /> to a compatible one-dimensional array, starting at
   /// the specified index of the target array.</para>
   /// </summary>
   /// <param name="array">
   /// <para>The one-dimensional array that is the destination of the elements copied from <see
   /// cref="MapViewElementCollection" />. The array must have zero-based indexing.</para>
   /// </param>
   /// <param name="arrayIndex">
   /// <para>The zero-based index in array at which copying begins.</para>
   /// </param>
   public void CopyTo(MapViewElement[] array, int arrayIndex)
   {
      m_Elements.CopyTo(array, arrayIndex);
   }

   /// <summary>
   /// <para>Adds an element to the <see cref="MapViewElementCollection" />.</para>
   /// </summary>
   /// <param name="element">
   /// <para>The element to add to the <see cref="MapViewElementCollection" />.</para>
   /// </param>
   /// <exception cref="ParameterException">
   /// <para><paramref name="element" /> is <see langword="null" />.</para>
   /// </exception>
   public void Add(MapViewElement element)
   {
      if (element == null)
         throw new ParameterException(nameof(element), element);

      m_Elements.Add(element);

      MapViewElementEventArgs args = new(element);
      OnAdded(args);
   }

   public void AddRange(IEnumerable<MapViewElement> collection)
   {
      if (collection == null)
         throw new ParameterException(nameof(collection), collection);

      // Every item is checked first so a null anywhere rejects the whole range and nothing is
      // added. The source is enumerated twice, so it must give the same items both times.
      foreach (MapViewElement element in collection)
      {
         if (element == null)
            throw new ParameterException(nameof(collection), collection);
      }

      foreach (MapViewElement element in collection)
      {
         // Each item raises its own Added notice; duplicates are accepted and reported each time.
         m_Elements.Add(element);

         MapViewElementEventArgs args = new(element);
         OnAdded(args);
      }
   }

   /// <summary>
   /// <para>Removes the first occurrence of a specific element from the <see cref="MapViewElementCollection" />.</para>
   /// </summary>
   /// <param name="element">
   /// <para>The element to remove from the <see cref="MapViewElementCollection" />.</para>
   /// </param>
   /// <returns>
   /// <para><see langword="true" /> if element was successfully removed from the <see
   /// cref="MapViewElementCollection" />; otherwise, <see langword="false" />.</para>
   /// </returns>
   /// <exception cref="ParameterException">
   /// <para><paramref name="element" /> is <see langword="null" />.</para>
   /// </exception>
   public bool Remove(MapViewElement element)
   {
      if (element == null)
         throw new ParameterException(nameof(element), element);

      // Only the first match is removed, and no notice is raised when nothing matched.
      bool success = m_Elements.Remove(element);
      if (success)
      {
         MapViewElementEventArgs args = new(element);
         OnRemoved(args);
      }

      return success;
   }

   /// <summary>
   /// <para>Removes all the elements from the <see cref="MapViewElementCollection" />.</para>
   /// </summary>
   public void Clear()
   {
      // Removing from the end keeps indices stable and gives one Removed notice per element, last
      // element first.
      for (int index = m_Elements.Count - 1; 0 <= index; index--)
      {
         MapViewElement element = m_Elements[index];
         m_Elements.RemoveAt(index);

         MapViewElementEventArgs args = new(element);
         OnRemoved(args);
      }
   }

   protected virtual void OnAdded(MapViewElementEventArgs args)
   {
      if (args == null)
         throw new ParameterException(nameof(args), args);

      Added?.Invoke(this, args);
   }

   protected virtual void OnRemoved(MapViewElementEventArgs args)
   {
      if (args == null)
         throw new ParameterException(nameof(args), args);

      Removed?.Invoke(this, args);
   }
}

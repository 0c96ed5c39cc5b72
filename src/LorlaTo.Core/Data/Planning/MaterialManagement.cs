/*
 * Holds the working list of materials and hands the reading and writing of material data to an
 * injected formatter. One import replaces the list and the other appends presets to it.
 * CheckMaterial maps an incoming material onto a matching list entry by type flag, id and values
 * rounded to two decimals. When the incoming values are out of range, it falls back to a list
 * entry instead.
 */
using System;
using System.Linq;
using BaseFramework.Exceptions;
using BaseFramework.Modeling;
using LorlaTo.Core.Data.Projects;

namespace LorlaTo.Core.Data.Planning
{
	public class MaterialManagement : IDisposable
	{
		private bool m_IsDisposed;
		private readonly IMaterialFormatter m_MaterialFormatter;
		private readonly NotifyingList<Material> m_Materials;

		public NotifyingList<Material> Materials
		{
			get { return m_Materials; }
		}

		public MaterialManagement(IMaterialFormatter materialFormatter)
		{
			if (materialFormatter == null)
				throw new ParameterException("materialFormatter", materialFormatter, null);

			m_IsDisposed = false;
			m_MaterialFormatter = materialFormatter;
			m_Materials = new NotifyingList<Material>();
		}

		/// <summary>
		/// Clears the list only; the formatter is not disposed here, and repeat calls do nothing.
		/// </summary>
		public void Dispose()
		{
			if (!m_IsDisposed)
			{
				m_Materials.Clear();

				m_IsDisposed = true;
			}
		}

		public byte[] ReadDefaultMaterialsBytes()
		{
			return m_MaterialFormatter.ReadDefaultMaterialsBytes();
		}

		/// <exception cref="BaseFramework.Exceptions.ParameterException"> at least a parameter is not valid </exception>
		public void ImportMaterials(byte[] bytes)
		{
			if (bytes == null)
				throw new ParameterException("bytes", bytes, null);

			// Replaces the whole list; if deserializing throws, the list has already been emptied.
			m_Materials.Clear();
			m_Materials.AddRange(m_MaterialFormatter.DeserializeMaterials(bytes));
		}

		/// <exception cref="BaseFramework.Exceptions.ParameterException"> at least a parameter is not valid </exception>
		public void ImportMaterialPresets(byte[] bytes)
		{
			if (bytes == null)
				throw new ParameterException("bytes", bytes, null);
			
			// Appends without clearing or checking for duplicates, so importing the same presets
			// twice lists them twice.
			m_Materials.AddRange(m_MaterialFormatter.DeserializeMaterialPresets(bytes));
		}

		public byte[] ExportMaterialPresets()
		{
			return m_MaterialFormatter.SerializeMaterialPresets(m_Materials);
		}

		/// <summary>
		/// Maps the numeric type code through GetMaterialType before the check; unknown codes
		/// become MaterialType.None.
		/// </summary>
		public Material CheckMaterial(Material material, int type)
		{
			if (material == null)
				throw new ParameterException("material", material, null);

			var materialType = GetMaterialType(type);

			return CheckMaterial(material, materialType);
		}

		public Material CheckMaterial(Material material, MaterialType type)
		{
			if (material == null)
				throw new ParameterException("material", material, null);

			// With an empty list the input is returned unchanged.
			if (0 < m_Materials.Count)
			{
				if (!CheckAbsorption(material.Absorption) || !CheckReflection(material.Reflection))
				{
					// Out-of-range values, such as an absorption of 16, are replaced by the entry
					// with the same id, else by the first entry whose type has the flag. The
					// result is null if neither exists.
					material = m_Materials.FirstOrDefault(o => o.Id == material.Id) ?? 
										m_Materials.FirstOrDefault(o => o.Type.HasFlag(type));
				}
				else
				{
					foreach (var m in m_Materials)
					{
						if (m.Type.HasFlag(type))
						{
							// An id of -1 matches any entry; otherwise the ids must agree. Values
							// are compared after rounding to two places, so 0.304 matches 0.3. The
							// first hit wins, and with no hit the input is returned.
							if (material.Id == -1 || m.Id == material.Id)
							{
								if (Math.Round(m.Absorption, 2) == Math.Round(material.Absorption, 2) && Math.Round(m.Reflection, 2) == Math.Round(material.Reflection, 2))
								{
									material = m;
									break;
								}
							}
						}
					}
				}
			}

			return material;
		}

		/// <summary>
		/// Returns the first entry that has the type flag and both values equal at two decimals, or
		/// null.
		/// </summary>
		public Material GetMaterial(MaterialType type, double absorption, double reflection)
		{
			Material m = null;

			foreach (var material in m_Materials)
			{
				if (material.Type.HasFlag(type) && Math.Round(material.Absorption, 2) == Math.Round(absorption, 2) && Math.Round(material.Reflection, 2) == Math.Round(reflection, 2))
				{
					m = material;
					break;
				}
			}

			return m;
		}

		/// <summary>
		/// Valid absorption is 0 to 15 inclusive; valid reflection is 0 to 1 inclusive.
		/// </summary>
		public static bool CheckAbsorption(double absorption)
		{
			return 0 <= absorption && absorption <= 15;
		}

		public static bool CheckReflection(double reflection)
		{
			return 0 <= reflection && reflection <= 1;
		}

		public static MaterialType GetMaterialType(int type)
		{
			MaterialType materialType;
			switch (type)
			{
				case 1:
					materialType = MaterialType.Wall;
					break;
				case 2:
					materialType = MaterialType.Door;
					break;
				case 3:
					materialType = MaterialType.Window;
					break;
				case 4:
					materialType = MaterialType.Shelf;
					break;
				case 5:
					materialType = MaterialType.Overlap;
					break;
				default:
					materialType = MaterialType.None;
					break;
			}
			return materialType;
		}
	}
}

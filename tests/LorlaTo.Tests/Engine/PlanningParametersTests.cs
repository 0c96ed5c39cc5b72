/*
 * Exercises the planning parameter services: built-in router models, antennas, wall materials and
 * the catalogue of parameter files are loaded through a composer wired as the composition root
 * does, and round trips are checked for router presets and exported antennas. A ParametersProvider
 * must have its router models deserialized from the defaults before any model can be looked up,
 * which RouterModels does for most tests. Parameter files that name a program version newer than
 * the running one are refused, and a file's WithoutConfirmation version decides whether a project
 * takes it without a prompt.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BaseFramework.Composition;
using BaseFramework.Exceptions;
using LorlaTo.Base.Enums;
using LorlaTo.Core.Data.Planning;
using LorlaTo.Core.Data.Projects;
using LorlaTo.Infrastructure.Engine;
using LorlaTo.Infrastructure.JsonServices;
using Newtonsoft.Json;
using Xunit;

namespace LorlaTo.Tests.Engine
{
    public class PlanningParametersTests
    {
        private static readonly Version s_Version = new Version(1, 0, 0, 0);

        /// <summary>
        /// Every provider made here starts from the same built-in router models, so two of them can
        /// act as writer and reader of one preset file.
        /// </summary>
        private static ParametersProvider RouterModels()
        {
            var parameters = new ParametersProvider(s_Version);
            parameters.DeserializeRouterModels(parameters.GetDefaultRouterModels());
            return parameters;
        }

        private static Antenna Panel() => new Antenna { Name = "Panel", VendorName = "Acme", Horizontal = new[] { 0, -3.5 }, Vertical = new[] { 0, -6.0 }, Gain = 8 };

        [Fact]
        public void ProvidersWiredAsCompositionRootDoesLoadTheBuiltInParameters()
        {
            var ioc = new Composer();
            // The provider and the material formatter both take the program version as a
            // constructor argument; the material manager gets its IMaterialFormatter from the
            // composer.
            ioc.GetTypeSupplier<ParametersProvider>(true).For<IParametersProvider>().ObjectCtorParameter(s_Version).Register();
            ioc.RegisterTypeSupplierFor<JsonAntennaFormatter, IAntennaFormatter>(true);
            ioc.RegisterTypeSupplierFor<AntennaProvider, IAntennaProvider>(true);
            ioc.GetTypeSupplier<MaterialManagement>(true).For<MaterialManagement>().TypeCtorParameterOne<IMaterialFormatter>(true).Register();
            ioc.GetTypeSupplier<JsonMaterialFormatter>(true).For<IMaterialFormatter>().ObjectCtorParameter(s_Version).Register();

            var antennas = ioc.GetOne<IAntennaProvider>();
            // The omnidirectional antenna leads the provider's list, and the default directional
            // one has type 1 and a 36-value horizontal pattern.
            Assert.Same(antennas.Omnidirectional, antennas.GetAntennas().First());
            Assert.True(antennas.Directional.IsDefault);
            Assert.Equal(1, antennas.Directional.DirectionType);
            Assert.Equal(36, antennas.Directional.Horizontal.Length);

            var parameters = ioc.GetOne<IParametersProvider>();
            // Until DeserializeRouterModels loads the data from GetDefaultRouterModels, no model
            // can be found.
            parameters.DeserializeRouterModels(parameters.GetDefaultRouterModels());
            Assert.True(parameters.TryGetRouterModel(RouterModel.Custom, out var custom));
            Assert.Equal(13, custom.Bands[BandType.Band24].Channels.Length);
            Assert.True(custom.Bands[BandType.Band5].PhyTypes.HasFlag(PhyType.Ac_Vht));
            Assert.Contains(SecurityType.Wpa2Personal, custom.Security);

            var materials = ioc.GetOne<MaterialManagement>();
            var bytes = materials.ReadDefaultMaterialsBytes();
            // The default material bytes are imported here and reused at the end to compute the
            // version the catalogue must list.
            materials.ImportMaterials(bytes);
            Assert.Equal("Concrete", materials.GetMaterial(MaterialType.Overlap, 12, 0.4).Name);

            // The catalogue lists the built-in files at their own versions.
            var catalogue = parameters.GetDefaultParameters();
            Assert.True(parameters.DeserializeParameters(catalogue));
            Assert.True(parameters.TryGetVersionFileFromParameters(catalogue, "WallMaterials.json", out var listed));
            // The version listed for WallMaterials.json must equal the one read from the built-in
            // materials file itself.
            Assert.Equal(parameters.GetVersionFile(bytes), listed);
        }

        [Fact]
        public void BuiltInRouterModelsOfferASampleModelFromTheList()
        {
            var parameters = RouterModels();

            // the router management window lists the vendors that are not custom
            var vendor = Assert.Single(parameters.Vendors, o => !o.Models.Any(m => m.IsCustom));
            Assert.True(parameters.TryGetRouterModel(2, out var model));
            Assert.Same(vendor, model.Parent);
            Assert.Equal(("Sample", "Sample Dual-Band Router", 20.0), (vendor.Name, model.Name, model.Power));
            Assert.Equal(new[] { BandType.Band24, BandType.Band5 }, model.Bands.Keys.OrderBy(o => o).ToArray());
            Assert.Equal(PhyType.B_HrDsss | PhyType.G_Erp | PhyType.N_Ht | PhyType.Ax_He, model.Bands[BandType.Band24].PhyTypes);
            Assert.Equal(Enumerable.Range(1, 13), model.Bands[BandType.Band24].Channels);
            Assert.Equal(PhyType.A_Ofdm | PhyType.N_Ht | PhyType.Ac_Vht | PhyType.Ax_He, model.Bands[BandType.Band5].PhyTypes);
            Assert.Contains(149, model.Bands[BandType.Band5].Channels);
            Assert.Contains(SecurityType.Wpa3Personal, model.Security);
        }

        [Fact]
        public void RouterPresetIsSavedAndReadBackWithItsBandsAndAntenna()
        {
            var parameters = RouterModels();
            // No presets: nothing to write (the presets file is deleted).
            Assert.Null(parameters.SerializeRouterModelPresets());

            parameters.TryGetRouterModel(RouterModel.Custom, out var custom);
            var antenna = new JsonAntennaFormatter().Encode(Panel());
            // The preset copies the custom model's bands and is attached to the custom model's
            // vendor; serialization finds presets through the vendors' model lists, so without the
            // Add below the bytes would stay null.
            var preset = new RouterModel(custom.Parent, custom) { Name = "Office", IsPreset = true, BandPresets = new List<RouterModelBandPreset>() };
            preset.BandPresets.Add(new RouterModelBandPreset(preset.Bands[BandType.Band5], BandType.Band5)
            {
                Ssid = "office", PhyTypes = PhyType.Ac_Vht | PhyType.Ax_He, Channel = 36, ChannelWidth = 80, Security = SecurityType.Wpa3Personal, HorizontalAngle = 1.5, Antenna = antenna
            });
            custom.Parent.Models.Add(preset);
            var bytes = parameters.SerializeRouterModelPresets();

            var other = RouterModels();
            // A second provider holding only the built-in models reads the bytes, so any preset
            // found in it came from the file.
            other.DeserializeRouterModelPresets(bytes);
            var read = Assert.Single(other.Vendors.SelectMany(o => o.Models), o => o.IsPreset);
            Assert.Equal("Office", read.Name);
            var band = Assert.Single(read.BandPresets);
            Assert.Equal((BandType.Band5, "office", PhyType.Ac_Vht | PhyType.Ax_He, 36, 80, SecurityType.Wpa3Personal, 1.5),
                (band.Type, band.Ssid, band.PhyTypes, band.Channel, band.ChannelWidth, band.Security, band.HorizontalAngle));
            // The antenna comes back encoded as the program compares it (IsUniquePreset).
            Assert.Equal(antenna, band.Antenna);
        }

        [Fact]
        public void ExportedAntennasAreReadBackWithTheirVendor()
        {
            var formatter = new JsonAntennaFormatter();
            var file = formatter.EncodeMany(new[] { Panel() });

            // FullName joins vendor and name, and the diagram comparison checks that both patterns
            // survived the round trip.
            var antenna = Assert.Single(formatter.DecodeMany(file));
            Assert.Equal("Acme Panel", antenna.FullName);
            Assert.True(Antenna.HasSameDiagram(Panel(), antenna));
            // A band with a default antenna keeps none encoded.
            Assert.Null(formatter.Decode(null));
        }

        [Fact]
        public void MalformedOrUnreadableAntennaFilesGiveNoAntennas()
        {
            // A syntax error in the JSON surfaces as the reader's exception rather than as an
            // empty list.
            Assert.Throws<JsonReaderException>(() => new JsonAntennaFormatter().DecodeMany("[{\"Name\": \"Acme\", \"Model\": [{]"));
            // Without its native library (or for text it cannot read) the parser answers null, "not parsed".
            Assert.Null(new AntennaParser().Parse("no antenna here", ".txt"));
        }

        [Fact]
        public void ParameterFilesForANewerProgramAreRefused()
        {
            // The file needs program 1.5: version 1.0 gets a ParameterException, while 1.5 gets
            // the file's empty material list.
            var file = Encoding.UTF8.GetBytes("{\"JsonVersion\": \"2.0\", \"AppVersionRequired\": \"1.5\", \"WithoutConfirmation\": \"1.2\", \"Materials\": []}");
            Assert.Throws<ParameterException>(() => new JsonMaterialFormatter(s_Version).DeserializeMaterials(file));
            Assert.Empty(new JsonMaterialFormatter(new Version(1, 5)).DeserializeMaterials(file));

            var parameters = new ParametersProvider(s_Version);
            var catalogue = Encoding.UTF8.GetBytes("[{\"Name\": \"RouterModels.json\", \"JsonVersion\": \"2.0\", \"AppVersionRequired\": \"1.5\"}]");
            // A catalogue entry that needs a newer program counts as not listed.
            Assert.False(parameters.TryGetVersionFileFromParameters(catalogue, "RouterModels.json", out _));
            // Projects from version 1.2 on take the file without a prompt.
            Assert.False(parameters.GetWithoutConfirmationFromParameters(file, new Version(1, 1)));
            Assert.True(parameters.GetWithoutConfirmationFromParameters(file, new Version(1, 2)));
        }
    }
}

/*
 * Declares the managed bindings to the native propagation library: private extern imports bound by
 * EntryPoint name with Cdecl, and public static wrappers that forward each call with its arguments
 * unchanged. Most calls take an opaque context handle returned by one of the create functions, and
 * many also take a second, floor-level handle. Pointers returned by GetMap, GetMapArea and
 * CalcBestRouters belong to the native side and are paired with FreeMap and FreeBestRouters on the
 * same context. ClassicPlanningEngine shows the usual order: create a context, configure it, add
 * zones, run the calculation, copy results out, free the buffers, then FreeContext.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace LorlaTo.Infrastructure.Engine
{
    // ReSharper disable once InconsistentNaming
    internal static class Methods
    {
        /// <summary>
        /// Every import binds to this one library name, which AntennaParser also loads and unloads
        /// explicitly.
        /// </summary>
        public const string DLL = @"Predictive.Interop.DLL";

        #region Export

        /// <summary>
        /// All entry points use Cdecl. A mismatch would corrupt the stack when the call returns.
        /// </summary>
        [DllImport(DLL, EntryPoint = "CreateMap", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr CreateContextExtern(float width, float height, float step);

        /// <summary>
        /// Takes the same width, height and step as CreateMap. ClassicPlanningEngine passes grid
        /// sizes it has already rounded up to whole steps.
        /// </summary>
        [DllImport(DLL, EntryPoint = "CreateMapFast", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr CreateContextFastExtern(float width, float height, float step);

        /// <summary>
        /// P/Invoke matches arguments by position, not by name, so the order of the nine floats
        /// after the two handles must match the native signature exactly.
        /// </summary>
        [DllImport(DLL, EntryPoint = "AddWall", CallingConvention = CallingConvention.Cdecl)]
        private static extern void AddWallExtern(IntPtr context, IntPtr floorContext, float x1,
            float y1, float x2, float y2,
            float wide1, float wide2, float angle, float resistance, float reflection);

        /// <summary>
        /// C# optional defaults on an extern are compile-time only. Callers that omit these
        /// arguments send 2400 and 20 explicitly.
        /// </summary>
        [DllImport(DLL, EntryPoint = "StartInvestigate", CallingConvention = CallingConvention.Cdecl)]
        private static extern void StartInvestigateExtern(IntPtr context, IntPtr investigateContext,
            IntPtr floorContext, float xAp, float yAp, float zAp, float zInvestigate,
            float frequency = 2400, float attenuation = 20.0f);

        /// <summary>
        /// Returned map pointers are owned by the native side. Each must be released through
        /// FreeMap with the same context.
        /// </summary>
        [DllImport(DLL, EntryPoint = "GetMap", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr GetMapExtern(IntPtr context, ref int width, ref int height);

        /// <summary>
        /// The area is given as two corners. On return, width and height hold the cell counts of
        /// the block, and callers use them to size their copy buffer.
        /// </summary>
        [DllImport(DLL, EntryPoint = "GetMapArea", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr GetMapAreaExtern(IntPtr context, float x, float y, float x2, float y2, ref int width, ref int height);

        /// <summary>
        /// The map pointer must come from the same context passed here. ClassicPlanningEngine calls
        /// this in a finally block, and only when the pointer is non-zero.
        /// </summary>
        [DllImport(DLL, EntryPoint = "FreeMap", CallingConvention = CallingConvention.Cdecl)]
        private static extern void FreeMapExtern(IntPtr context, IntPtr map);

        /// <summary>
        /// Releases a context from any of the create functions. Callers keep the handle in a local
        /// and compare it with IntPtr.Zero first, so a create call that failed is never freed.
        /// </summary>
        [DllImport(DLL, EntryPoint = "FreeContext", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr FreeContextExtern(IntPtr context);

        /// <summary>
        /// ClassicPlanningEngine calls this after every band in a finally block, so one context
        /// serves many investigations in turn.
        /// </summary>
        [DllImport(DLL, EntryPoint = "ClearMap", CallingConvention = CallingConvention.Cdecl)]
        private static extern void ClearMapExtern(IntPtr context);

        /// <summary>
        /// The four ref floats carry the bounds of the wall at index on the given floor handle back
        /// to the caller.
        /// </summary>
        [DllImport(DLL, EntryPoint = "GetWall", CallingConvention = CallingConvention.Cdecl)]
        private static extern void GetWallExtern(IntPtr context, IntPtr floorContext, int index,
            ref float top, ref float bottom, ref float left, ref float right);

        /// <summary>
        /// Entry point names must match the native exports exactly, including their spelling, or
        /// the call fails at runtime with EntryPointNotFoundException.
        /// </summary>
        [DllImport(DLL, EntryPoint = "SetReflactoinLevel", CallingConvention = CallingConvention.Cdecl)]
        private static extern void SetReflectionLevelExtern(IntPtr context, int count);

        /// <summary>
        /// The handler delegate is marshalled as a function pointer. Its managed instance must stay
        /// referenced while notifications are enabled, or the GC may collect it and the native side
        /// would call freed code.
        /// </summary>
        public delegate void NotificationHandler(int allCount, int current, IntPtr test);

        /// <summary>
        /// step is forwarded as given. ClassicPlanningEngine's EnableProgressNotification passes 2.
        /// </summary>
        [DllImport(DLL, EntryPoint = "SetNotification", CallingConvention = CallingConvention.Cdecl)]
        private static extern void SetNotificationExtern(IntPtr context, NotificationHandler handler, int step);

        /// <summary>
        /// points is a raw pointer to count floats. The caller must keep that memory pinned or
        /// alive for the whole call.
        /// </summary>
        [DllImport(DLL, EntryPoint = "OptimazeMapPredict", CallingConvention = CallingConvention.Cdecl)]
        private static extern void OptimizeMapPredictExtern(IntPtr context, float maxBlock, IntPtr points, int count);

        /// <summary>
        /// bool is marshalled with the default 4-byte Win32 BOOL, not 1-byte, because this import
        /// has no MarshalAs attribute.
        /// </summary>
        [DllImport(DLL, EntryPoint = "SetDirectionalChart", CallingConvention = CallingConvention.Cdecl)]
        private static extern void SetDirectionalChartExtern(IntPtr context, bool bHorzVert,
            int angle, IntPtr chart, int count);

        /// <summary>
        /// Both angles are sent as ints, so fractional degrees cannot be expressed through this
        /// call.
        /// </summary>
        [DllImport(DLL, EntryPoint = "SetDefaultChart", CallingConvention = CallingConvention.Cdecl)]
        private static extern void SetDefaultChartExtern(IntPtr context, int angleHorizontal, int angleVertical, float power);

        /// <summary>
        /// type is a plain int code. ClassicPlanningEngine passes LF_FUNC_DEFAULT, which it marks
        /// as Simple.
        /// </summary>
        [DllImport(DLL, EntryPoint = "SetLfFunc", CallingConvention = CallingConvention.Cdecl)]
        private static extern void SetLfFuncExtern(IntPtr context, int type);

        /// <summary>
        /// The EntryPoint string, not the managed name, decides which export is bound. The bool
        /// uses the same default 4-byte marshalling as SetDirectionalChart.
        /// </summary>
        [DllImport(DLL, EntryPoint = "SetWallOptimaze", CallingConvention = CallingConvention.Cdecl)]
        private static extern void SetWallOptimizeExtern(IntPtr context, bool value);

        /// <summary>
        /// ClassicPlanningEngine passes POINT_OPTIMIZE_COUNT_DEFAULT and POINT_OPTIMIZE_GAP_DEFAULT
        /// here before adding zones.
        /// </summary>
        [DllImport(DLL, EntryPoint = "SetPointOptimaze", CallingConvention = CallingConvention.Cdecl)]
        private static extern void SetPointOptimizeExtern(IntPtr context, int count, int gap);

        /// <summary>
        /// Takes only the context handle, so a cancel path needs nothing but that pointer to make
        /// this call.
        /// </summary>
        [DllImport(DLL, EntryPoint = "CancelInvestigate", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CancelInvestigateExtern(IntPtr context);

        /// <summary>
        /// Returns a native pointer. No matching free function for it is declared in this class.
        /// </summary>
        [DllImport(DLL, EntryPoint = "AddFloor", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr AddFloorExtern(IntPtr context, float height);

        /// <summary>
        /// points is a raw pointer and count its length as the native side reads it. The memory
        /// behind points must stay valid for the whole call.
        /// </summary>
        [DllImport(DLL, EntryPoint = "AddWallPolygon", CallingConvention = CallingConvention.Cdecl)]
        private static extern void AddWallPolygonExtern(IntPtr context, IntPtr floorContext, IntPtr points, int count, float resist, float reflect);

        /// <summary>
        /// Strings are sent as ANSI, so characters outside the current code page are lost. The
        /// StringBuilder capacity sets the output buffer size, and sizeJson carries that size.
        /// </summary>
        [DllImport(DLL, EntryPoint = "ParseAntenn", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern bool ParseAntennaExtern(string buffer, string ext,
            StringBuilder json, ref int sizeJson);

        /// <summary>
        /// ClassicPlanningEngine floors the start corner and ceils the end corner plus one step,
        /// then passes the same rectangle to GetMapArea.
        /// </summary>
        [DllImport(DLL, EntryPoint = "SetInvestigateArea", CallingConvention = CallingConvention.Cdecl)]
        private static extern void SetInvestigateAreaExtern(IntPtr context, float x, float y, float x2, float y2);

        /// <summary>
        /// count is not checked, so zero or negative values reach the native side unchanged.
        /// </summary>
        [DllImport(DLL, EntryPoint = "SetInvestigateThreads", CallingConvention = CallingConvention.Cdecl)]
        public static extern void SetInvestigateThreadsExtern(IntPtr context, int count);

        /// <summary>
        /// This public overload forwards to the private import below with a null floor context,
        /// so the native function always receives its full argument list.
        /// </summary>
        public static void GetWallAreaExtern(IntPtr context, float x, float y, int iX, int iY, ref float bottom)
        {
            // Overload resolution sends this call to the private seven-argument extern, because
            // the added IntPtr.Zero makes the argument list match that signature. It does not call
            // itself.
            GetWallAreaExtern(context, IntPtr.Zero, x, y, iX, iY, ref bottom);
        }

        /// <summary>
        /// ClassicPlanningEngine sends the band's transmit power plus antenna gain here.
        /// </summary>
        [DllImport(DLL, EntryPoint = "SetPowerAp", CallingConvention = CallingConvention.Cdecl)]
        private static extern void SetPowerApExtern(IntPtr context, float power);

        /// <summary>
        /// In CalcBestRouters this is set just before SetPowerAp, to that same sum minus weight.
        /// </summary>
        [DllImport(DLL, EntryPoint = "SetMaxLevelOfSignal", CallingConvention = CallingConvention.Cdecl)]
        private static extern void SetMaxLevelOfSignalExtern(IntPtr context, float max);

        /// <summary>
        /// The context returned here is released with FreeContext, like the contexts from the other
        /// create functions.
        /// </summary>
        [DllImport(DLL, EntryPoint = "CreateMapBestRouters", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr CreateMapBestRoutersExtern(float width, float height, float step);

        /// <summary>
        /// The returned buffer belongs to the native side and must be released with
        /// FreeBestRouters. count is set on return.
        /// </summary>
        [DllImport(DLL, EntryPoint = "CalcBestRouters", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr CalcBestRoutersExtern(IntPtr context, IntPtr floorContext, float frequency, float attenuation, ref int count);

        /// <summary>
        /// The buffer must come from CalcBestRouters on the same context. ClassicPlanningEngine
        /// calls this only for a non-zero buffer.
        /// </summary>
        [DllImport(DLL, EntryPoint = "FreeBestRouters", CallingConvention = CallingConvention.Cdecl)]
        private static extern void FreeBestRoutersExtern(IntPtr context, IntPtr routers);

        /// <summary>
        /// The seven-argument form is reached directly from one GetWallArea wrapper, and with a
        /// zero floor handle through the six-argument forwarder.
        /// </summary>
        [DllImport(DLL, EntryPoint = "GetWallArea", CallingConvention = CallingConvention.Cdecl)]
        private static extern void GetWallAreaExtern(IntPtr context, IntPtr floorContext, float x, float y, int iX, int iY, ref float bottom);

        /// <summary>
        /// Takes the same width, height and step as the other create functions and returns a
        /// context handle.
        /// </summary>
        [DllImport(DLL, EntryPoint = "CreateMapRadiant", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr CreateMapRadiantExtern(float width, float height, float step);

        /// <summary>
        /// Takes the same parameter shape as CreateMapRadiant and returns a separate context
        /// handle.
        /// </summary>
        [DllImport(DLL, EntryPoint = "CreateMapRadiantZone", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr CreateMapRadiantZoneExtern(float width, float height, float step);

        /// <summary>
        /// zones is a raw pointer with count entries. The memory must stay valid for the whole
        /// call.
        /// </summary>
        [DllImport(DLL, EntryPoint = "SetRadiantZones", CallingConvention = CallingConvention.Cdecl)]
        private static extern void SetRadiantZonesExtern(IntPtr context, IntPtr zones, int count);

        /// <summary>
        /// count is written on return and describes the block behind the returned pointer. No free
        /// function for that block is declared here.
        /// </summary>
        [DllImport(DLL, EntryPoint = "GetRadiantZone", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr GetRadiantZoneExtern(IntPtr context, float zone, ref int count);

        /// <summary>
        /// escape is forced to a 1-byte bool, unlike the other bool parameters in this class.
        /// </summary>
        [DllImport(DLL, EntryPoint = "GetRadiantZonePolygon", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr GetRadiantZonePolygonExtern(IntPtr context, float zone, [MarshalAs(UnmanagedType.I1)] bool escape, int index, ref int count);

        /// <summary>
        /// The bool return uses the default 4-byte BOOL marshalling.
        /// </summary>
        [DllImport(DLL, EntryPoint = "SetRadiantResolution", CallingConvention = CallingConvention.Cdecl)]
        private static extern bool SetRadiantResolutionExtern(IntPtr context, int count);

        #endregion

        #region Import

        /// <summary>
        /// The wrappers below only forward to the externs. They give one managed surface over the
        /// private declarations.
        /// </summary>
        public static IntPtr CreateContext(float width, float height, float step)
        {
            // Arguments pass straight through without validation, so a zero or negative step
            // reaches native code as given.
            return CreateContextExtern(width, height, step);
        }

        public static IntPtr CreateContextFast(float width, float height, float step)
        {
            return CreateContextFastExtern(width, height, step);
        }

        public static void AddWall(IntPtr context, IntPtr floorContext, float x1, float y1, float x2, float y2,
            float wide1, float wide2, float angle, float resistance, float reflection)
        {
            AddWallExtern(context, floorContext, x1, y1, x2, y2,
                wide1, wide2, angle, resistance, reflection);
        }

        /// <summary>
        /// The wrapper repeats the extern's defaults so its own callers can omit frequency and
        /// attenuation. ClassicPlanningEngine passes frequency and leaves attenuation at 20.
        /// </summary>
        public static void StartInvestigate(IntPtr context, IntPtr investigateContext,
            IntPtr floorContext, float xAp, float yAp, float zAp, float zInvestigate, float frequency = 2400,
            float attenuation = 20.0f)
        {
            // All nine arguments are passed explicitly, so the extern's own defaults never apply
            // on this path.
            StartInvestigateExtern(context, investigateContext,
                floorContext, xAp, yAp, zAp, zInvestigate, frequency, attenuation);
        }

        public static IntPtr GetMap(IntPtr context, ref int width, ref int height)
        {
            // width and height are meaningful only when the returned pointer is non-zero.
            // ClassicPlanningEngine reads them only after that check.
            return GetMapExtern(context, ref width, ref height);
        }

        public static IntPtr GetMapArea(IntPtr context, float x, float y, float x2, float y2, ref int width, ref int height)
        {
            // Returns the native pointer without copying. The caller must copy width * height
            // floats out before FreeMap.
            return GetMapAreaExtern(context, x, y, x2, y2, ref width, ref height);
        }

        public static void FreeMap(IntPtr context, IntPtr map)
        {
            // There is no zero check here. Callers guard the call themselves.
            FreeMapExtern(context, map);
        }

        /// <summary>
        /// The returned pointer is passed through unchanged, and the callers shown ignore it.
        /// </summary>
        public static IntPtr FreeContext(IntPtr context)
        {
            return FreeContextExtern(context);
        }

        public static void ClearMap(IntPtr context)
        {
            ClearMapExtern(context);
        }

        public static void GetWall(IntPtr context, IntPtr floorContext, int index, ref float top, ref float bottom,
                ref float left, ref float right)
        {
            // The order top, bottom, left, right is kept the same as the extern, because the refs
            // bind by position.
            GetWallExtern(context, floorContext, index, ref top, ref bottom, ref left, ref right);
        }

        public static void SetReflectionLevel(IntPtr context, int count)
        {
            // Callers use this managed name, and the extern's EntryPoint maps it to the native
            // export.
            SetReflectionLevelExtern(context, count);
        }

        public static void SetNotification(IntPtr context, NotificationHandler handler, int step)
        {
            SetNotificationExtern(context, handler, step);
        }

        public static void OptimizeMapPredict(IntPtr context, float maxBlock, IntPtr points, int count)
        {
            // count is the length of the float buffer. ClassicPlanningEngine passes
            // pointsBuffer.Length, not the number of points.
            OptimizeMapPredictExtern(context, maxBlock, points, count);
        }

        public static void SetDirectionalChart(IntPtr context, bool bHorzVert, int angle, IntPtr chart, int count)
        {
            // The bool is passed on as a 4-byte BOOL, as the extern's default marshalling sets.
            SetDirectionalChartExtern(context, bHorzVert, angle, chart, count);
        }

        public static void SetDefaultChart(IntPtr context, int angleHorizontal, int angleVertical, float power)
        {
            SetDefaultChartExtern(context, angleHorizontal, angleVertical, power);
        }

        public static void SetLfFunc(IntPtr context, int type)
        {
            SetLfFuncExtern(context, type);
        }

        public static void SetWallOptimize(IntPtr context, bool value)
        {
            SetWallOptimizeExtern(context, value);
        }

        public static void SetPointOptimize(IntPtr context, int count, int gap)
        {
            SetPointOptimizeExtern(context, count, gap);
        }

        public static void CancelInvestigate(IntPtr context)
        {
            // May run while another thread is blocked inside a native call on the same context.
            CancelInvestigateExtern(context);
        }

        public static IntPtr AddFloor(IntPtr context, float height)
        {
            // The returned handle is passed through. A zero result is not checked here.
            return AddFloorExtern(context, height);
        }

        public static void AddWallPolygon(IntPtr context, IntPtr floorContext, IntPtr points, int count, float resist, float reflect)
        {
            AddWallPolygonExtern(context, floorContext, points, count, resist, reflect);
        }

        public static bool ParseAntenna(string buffer, string ext, StringBuilder json, ref int sizeJson)
        {
            // The StringBuilder capacity must be set before the call. sizeJson is passed by ref,
            // so its value after the call is whatever the native side leaves in it.
            return ParseAntennaExtern(buffer, ext, json, ref sizeJson);
        }

        public static void SetInvestigateArea(IntPtr context, float x, float y, float x2, float y2)
        {
            SetInvestigateAreaExtern(context, x, y, x2, y2);
        }

        /// <summary>
        /// Forwards to the public extern, which is also callable directly.
        /// </summary>
        public static void SetInvestigateThreads(IntPtr context, int count)
        {
            // Delegates to the public extern of the same signature.
            SetInvestigateThreadsExtern(context, count);
        }

        public static void GetWallArea(IntPtr context, float x, float y, int iX, int iY, ref float bottom)
        {
            // This reaches the public six-argument forwarder, which adds a zero floor handle, so
            // the call takes two hops to reach the native import.
            GetWallAreaExtern(context, x, y, iX, iY, ref bottom);
        }

        public static void SetPowerAp(IntPtr context, float power)
        {
            SetPowerApExtern(context, power);
        }

        public static void SetMaxLevelOfSignal(IntPtr context, float max)
        {
            SetMaxLevelOfSignalExtern(context, max);
        }

        public static IntPtr CreateMapBestRouters(float width, float height, float step)
        {
            return CreateMapBestRoutersExtern(width, height, step);
        }

        public static IntPtr CalcBestRouters(IntPtr context, IntPtr floorContext, float frequency, float attenuation, ref int count)
        {
            // frequency is a float here. ClassicPlanningEngine computes an int, which converts
            // implicitly at this call.
            return CalcBestRoutersExtern(context, floorContext, frequency, attenuation, ref count);
        }

        public static void FreeBestRouters(IntPtr context, IntPtr routers)
        {
            FreeBestRoutersExtern(context, routers);
        }

        public static void GetWallArea(IntPtr context, IntPtr floorContext, float x, float y, int iX, int iY, ref float bottom)
        {
            // Goes straight to the private seven-argument extern with the caller's floor handle,
            // skipping the zero-floor forwarder.
            GetWallAreaExtern(context, floorContext, x, y, iX, iY, ref bottom);
        }

        public static IntPtr CreateMapRadiant(float width, float height, float step)
        {
            return CreateMapRadiantExtern(width, height, step);
        }

        public static IntPtr CreateMapRadiantZone(float width, float height, float step)
        {
            return CreateMapRadiantZoneExtern(width, height, step);
        }

        public static void SetRadiantZones(IntPtr context, IntPtr zones, int count)
        {
            SetRadiantZonesExtern(context, zones, count);
        }

        public static IntPtr GetRadiantZone(IntPtr context, float zone, ref int count)
        {
            // count is set on return. The pointer is handed back without copying.
            return GetRadiantZoneExtern(context, zone, ref count);
        }

        public static IntPtr GetRadiantZonePolygon(IntPtr context, float zone, bool escape, int index, ref int count)
        {
            // escape is passed on and marshalled as a 1-byte bool by the extern's attribute.
            return GetRadiantZonePolygonExtern(context, zone, escape, index, ref count);
        }

        public static bool SetRadiantResolution(IntPtr context, int count)
        {
            // The result comes back through the extern's default 4-byte BOOL marshalling.
            return SetRadiantResolutionExtern(context, count);
        }

        #endregion
    }
}

// Stand-in for the MEC (More Effective Coroutines) plugin: only the Segment enum that EzTiming takes.
namespace MEC { public enum Segment { Update, FixedUpdate, LateUpdate, SlowUpdate } }

// Stand-in for the Android host: placeholder until the stand-in types land.
namespace Android { }

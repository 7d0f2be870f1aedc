// Stand-in for the game's own namespaces `Game` and `Constants`, which the scripts only import.
namespace Game { }
namespace Constants { }

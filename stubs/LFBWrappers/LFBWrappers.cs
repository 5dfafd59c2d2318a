// Stand-in for the LFBWrappers namespace: RewardDressup imports it but uses none of its members.
namespace LFBWrappers { }

// Stand-in for the AdMob ad plugin (AdmobAdLib): the namespace alone, since StartSceneScript
// imports it and calls nothing from it.
namespace AdmobAdLib
{
}

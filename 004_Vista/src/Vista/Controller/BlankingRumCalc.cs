namespace Vista.Controller
{

}

namespace Vista.QFT
{
}

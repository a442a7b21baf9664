/*
 * Shows a license agreement in a WPF window, in Chinese or English depending on the application's
 * language code. The constructor first builds the window from its XAML markup. It then reads the
 * static App.Lang and, when the value is exactly "ZH" or "EN", replaces the text of the
 * TextMessage element with the matching embedded agreement. The choice is made once, at
 * construction. Nothing in this class updates the text if App.Lang changes while the window is
 * open, so a language switch only shows up in a window created afterwards.
 */
using System.Windows;
using System.Windows.Controls;

namespace WpfDspMan.Dialogs
{
    /// <summary>
    /// Interaction logic for DlgLicense.xaml
    /// </summary>
    public partial class DlgLicense : Window
    {
        /// <summary>
        /// The constructor does all of its work in one pass: it loads the markup and then picks the
        /// agreement text. The text is fixed before the window is shown, and no event handlers or
        /// other members are involved. App.Lang is read twice, once per language check. With a
        /// single value, at most one of the two assignments can run, because the two codes differ.
        /// A value that matches neither code, including null, skips both assignments and leaves
        /// whatever text the markup gave TextMessage.
        /// </summary>
        public DlgLicense()
        {
            // This call must stay ahead of any use of TextMessage. The generated
            // InitializeComponent loads the XAML and connects its named elements to the fields of
            // this partial class. Before that, the TextMessage field is still null, so moving a
            // text assignment above this line would throw a NullReferenceException when the window
            // is created.
            InitializeComponent();
            // The language check is an exact match against the two-letter code, so a value
            // differing only in case or spacing selects neither text. The assigned string is a
            // verbatim literal that spans many source lines. Its line breaks, including the
            // leading blank lines, become part of the displayed text. Curly quotation marks can
            // appear unescaped, but a straight double quote inside the literal must be written
            // twice.
            if (App.Lang == "ZH")
                TextMessage.Text = @"

终端用户许可协议


重要提示：请认真阅读本《最终用户许可协议》（简称为“本协议”）。您一定要确保，您购买的（或者提供给您的）哈曼应用程序软件或产品的权利来自于经批准的来源，并且您或者您所代表的实体已经作为本协议项下的最终用户注册完毕，因为这是极其重要的。如果您没有注册为最终用户，您便没有使用应用程序的许可。假设您所购买的权利（或者提供给您的应用程序访问权）来自于经批准的来源，那么下载、安装或者使用应用程序即代表接受本协议。  在安装应用程序之前，请认真阅读本协议。

就构成本协议标的物的软件、服务和支持资料（如果有）而言，本协议对您（原始购买人或原始接收人）和哈曼国际工业公司及其关联方（统称为“selrora”）具有约束力。苹果公司（简称为“苹果”）不属于本协议的签约一方，不对与应用程序有关的任何内容负责。  您同意，苹果及苹果的子公司是本协议项下的第三方受益人，苹果在接受本协议的条款和条件以后有权作为本协议项下的第三方受益人对您强制执行本协议。

1.    背景

1.1 您希望仅为以下目的对应用程序进行许可：为哈曼产品的运行和/或维护安装或者使用应用程序。

1.2 哈曼希望将该应用程序许可给您，您将其完全用于哈曼产品。   您须承担与该使用有关的风险。

您和哈曼进一步约定如下：

2.    定义

2.1 “关联方”：就哈曼而言，是指直接或者间接控制哈曼，受哈曼直接或者间接控制，或与哈曼直接或间接共同受同一控制的人或实体。就关联方而言，“控制”是指通过持有股票或投票权证券、约定或者其他方式直接或间接掌握其他人或实体行动和/或政策以及经营管理的决定权。

2.2 “您”：是指接受本协议并将应用程序用于该产品的人或实体。

2.3 “该产品”：是指准备使用应用程序的哈曼品牌产品。

2.4 “应用程序”：是指本协议项下的、与购买自哈曼授权源或者由哈曼授权源提供的软件程序相对应的软件、软件组件以及相关文件（硬件和/或电子副本）。

3.    许可

3.1 下载、安装和/或使用应用程序构成接受本协议。  本协议以及内嵌链接中发布的任何相关政策可能会定期更新。

3.2 哈曼向您授予一份非独家且不可转让的许可，允许您在一（1）台您拥有或控制的苹果设备上使用应用程序，但必须用于该产品并且按《苹果应用商店条款和条件》中规定的使用规则（简称为“使用规则”）使用。  本许可不代表出售软件，也不代表允许将应用程序出借、出售、再分发、再许可或者出租给其他方。

3.3 应用程序上的全部权利、所有权和利益均由哈曼保留。

4.    许可限制

4.1 本许可不允许在非您所有或控制的任何设备上使用应用程序。

4.2 严禁在同一网络或多台设备上同时使用。

4.3 不得全部或部分拷贝或复制应用程序，在获得授权或者符合法律规定的情况下为应用程序组件存档目的进行的除外。

4.4 您不得去除应用程序上的任何声明（包括但不限于版权、商标权或其他专有权利声明）、免责声明或警告通知。

4.5 您不得将应用程序全部或部分转让、传送或出口给任何其他用户，本协议内明确授权的除外。

4.6 您不得尝试对应用程序的任何部分实施反汇编、反编译或反向工程或者以其他方式将其转变为人类可读形式，也不得协助其他人这样做。

4.7 您不得以任何方式修改应用程序。

4.8 您对应用程序所享有的权利以本协议内明确规定的为限。

4.9 可使用应用程序访问哈曼和其他第三方的服务和网站（以下统称为“该服务”）。  使用该服务可能需要互联网接入，您必须为该互联网接入接受其他服务条款，哈曼和苹果无须为您因该互联网接入而发生的任何损失、损害或索赔负责。

5.    该服务

5.1 您理解，您在使用任何该服务过程中可能会遇到攻击性的、粗俗的或者令人反感的、以露骨或不露骨的语言表现的内容，并且进行任何搜索或者进入某一网址可能会在无意间自动产生引向令人反感资料的链接或引用。虽然如此，您还是同意自担风险使用该服务并承认苹果没有义务提供与应用程序有关的任何该服务。  哈曼和苹果均无须为您认为具有攻击性的、粗俗的或者令人反感的内容承担任何责任。

5.2 某些该服务可能会展示、包含或者提供来自于第三方的内容、数据、信息、应用或资料（简称为“第三方资料”）或者提供某些第三方网站的链接。您使用该服务即代表您承认并同意，哈曼和苹果没有责任检查或评估这些第三方资料或网站的内容、准确性、完整性、时效性、有效性、版权合法性、合法性、恰当性、品质或任何其他方面。  哈曼和苹果均不为任何第三方的该服务、第三方资料或网站或者第三方的任何其他资料、产品或服务对您或任何其他人担保、认可和承担任何责任。第三方资料和其他网站的链接仅为方便您使用的目的提供给您。任何该服务展示的最终信息仅可用作一般了解目的，不得依据其进行投资。在依据通过该服务获得的信息签署任何证券交易之前，您应该征询金融专业人员的建议。任何该服务提供的位置数据仅用作基本导航目的，在需要精确位置信息或者错误的、不准确的或不完整的位置信息可能会导致死亡、人身伤害、财产损失或环境损害时，不得使用。苹果、哈曼以及哈曼的任何内容提供商均不保证，任何该服务所展示的股票信息或位置数据是可用的、准确的、完整的、可靠的或者具有时效性。

5.3 您同意，该服务中可能会含有某些受有关知识产权（包括版权）和其他法律保护的专有内容、信息和资料，并且您不会以任何方式使用这些专有内容、信息和资料，用于该服务的许可用途的除外。不得以任何形式和通过任何手段复制该服务的任何部分。您同意不会以任何方式修改、出租、出借、出售或分发该服务，也不会以任何方式使用该服务创作任何衍生作品。您不得以任何未经授权的方式开发利用该服务，包括但不限于通过非法侵入或对网络容量加压的方式。您进一步同意不会以任何方式利用该服务骚扰、辱骂、跟踪、威胁、诽谤任何其他方或者侵犯任何其他方的权利，哈曼和苹果无须为您以上述方式利用该服务承担任何责任，也无须为您因使用任何该服务而收到的任何骚扰、威胁、诽谤、侮辱或非法信息或传输消息负责。

5.4 另外，授权设备或平台上访问、展示或链接的第三方该服务和第三方资料并不具有所有语言版本，也不是在每个国家都是可用的。  哈曼和苹果不承诺这些该服务和资料在任何位置都是适合使用的或者可用的。如果您选择访问这些该服务或资料，那么您应该自己主动这样做并且您应该遵守任何相关法律，包括但不限于当地相关法律。哈曼及其许可方保留随时不经通知变更、暂停、移除或者禁止访问由其控制的任何该服务的权利。哈曼无须为移除或禁止访问任何该服务承担任何责任。在任何情况下，哈曼都可以不经通知对使用或者访问由其控制的某些该服务施加限制，而无须为此承担任何责任。

6.    专有权利

6.1 应用程序以及应用程序的所有修订、更新、升级和衍生作品上的所有知识产权都完全归哈曼所有，您不得取得其中的任何权利。

6.2 哈曼有权就其对应用程序所享有的知识产权遭受侵犯或滥用而自行决定对第三方提出索赔。

6.3 如果任何第三方主张应用程序或您持有和使用应用程序侵犯了该第三方的权利，则您同意完全由哈曼而非苹果负责调查、抗辩、处理和解决任何该等知识产权索赔。


7.    同意使用数据

7.1 您同意，哈曼可以收集和使用为便于提供与应用程序有关的软件更新、产品支持以及其他服务而定期收集的技术数据和相关信息（包括但不限于与设备、系统、应用软件和外围设备有关的技术信息）。  只要无法通过这些数据识别出您的个人身份，哈曼就可以使用这些数据改进其产品或者向您提供服务或技术。

7.2 应用程序使用谷歌分析收集和处理数据。  以下谷歌分析链接中介绍了谷歌如何使用数据。  以下链接中的《哈曼隐私政策》介绍了您如何同意在您的应用程序上存储和处理cookies和其他信息。

8.    终止

8.1 如果您未能遵守本协议的条款和条件，则哈曼可以不经通知终止本协议，哈曼的任何其他权利不会因此受到影响。

8.2 您可以通过停用应用程序和销毁应用程序的所有备份（包括所有存档备份）的方式终止本协议，而不通知哈曼。

8.3 在本协议因任何原因终止以后，您应当立即停止使用应用程序并销毁应用程序的所有备份（包括所有存档备份）。

9.    您的承诺

9.1 如果您是一家公司，那么本协议的接受人保证他/她有权代表贵公司签约并使贵公司接受约束。如果您是一位个人，那么您承诺您有法定资格签署具有约束力的协议并且您已达到承诺年龄。

10.    免责条款

10.1 在适用法律允许的最大范围内，selrora“按现状”提供应用程序和该服务，缺陷毕陈。  哈曼不作任何其他明示、默示或者法定保证或因惯例而产生的保证，包括但不限于适销性默示保证、适用于某一特定用途的默示保证以及对第三方不侵权的默示保证。

10.2 哈曼提供应用程序，但不保证其准确性、质量令人满意、所有权、平静受益权或者不受干扰享用权。哈曼不保证应用程序或该服务的运行不会中断或者不存在错误，也不保证应用程序或该服务中的缺陷可以校正。  哈曼或其授权代表提供的口头或书面信息或意见不构成保证。  如果在应用程序或该服务中发现缺陷，则维修或校正缺陷所发生的全部必要费用须由您自行承担。

10.3 您和哈曼承认，苹果对应用程序没有任何保证义务，在适用法律允许的范围内，因不符合任何保证而发生的任何索赔、损失、责任、损害、成本或费用须由您自行负责。

10.4 如果应用程序与其保证不符，则您可以通知苹果，苹果会将应用程序的买价退还给您。  因不符合任何保证而发生的任何其他索赔、损失、责任、损害、成本或费用须由您自行负责。

11.    责任范围

11.1 如果您是在美国、拉丁美洲、加勒比地区或加拿大取得的应用程序，则不管本协议内规定的任何救济是否可以实现其根本目的，哈曼及其供应商在任何情况下都无须为任何损失的收入或利润、丢失或损坏的数据、营业中断、资本损失或者任何特别的、间接的、后果性的、附带性的或惩罚性的损失/损害赔偿负责（而不管是如何造成的，不管是否按责任理论处理，不管是否是因使用或不能使用应用程序而发生的），即使哈曼或其供应商或许可方已被告知可能发生该损失/损害赔偿也无须负责。因为一些州或司法管辖区不允许限制或排除后果性或附带性损失/损害赔偿，所以以上限制可能对您不适用。

11.2 如果您是在日本取得的该软件，则除死亡、人身伤害或欺诈性的失实陈述导致的或与其相关的责任以外，不管任何救济是否可以实现其根本目的，哈曼及其关联单位、高管、董事、员工、代理人、供应商和许可方在任何情况下都无须为任何损失的收入或利润、丢失或损坏的数据、营业中断、资本损失或者任何特别的、间接的、后果性的、附带性的或惩罚性的损失/损害赔偿负责（而不管是如何造成的，不管是否按责任理论处理，不管是否是因使用或不能使用应用程序而发生的），即使哈曼或任何经批准的来源或其供应商或许可方已被告知可能发生该损失/损害赔偿也无须负责。

11.3 如果您是在欧洲、中东、非洲、亚洲或大洋洲取得的该软件，则哈曼及其关联单位、高管、董事、员工、代理人、供应商和许可方在任何情况下都无须为任何损失的收入或利润、丢失或损坏的数据、营业中断、资本损失或者任何特别的、间接的、后果性的、附带性的或惩罚性的损失/损害赔偿负责（而不管是否基于合同或侵权（包括过失）责任理论，不管是否是因使用或不能使用应用程序而发生的），即使哈曼及其关联单位、高管、董事、员工、代理人、供应商和许可方已被告知可能发生该损失/损害赔偿也无须负责。因为一些州或司法管辖区不允许限制或排除后果性或附带性损失/损害赔偿，所以以上限制可能无法完全对您适用。前述例外情况不适用于因以下任何一项而产生的或者与其相关的任何责任：（i）死亡或人身伤害；（ii）欺诈性的失实陈述；或者（iii）与根据适用法律规定不得除外的任何条款有关的哈曼责任。

11.4 对于因使用或持有应用程序而发生的任何第三方索赔，完全由哈曼（而非苹果）对您和第三方负责，包括但不限于：  （i）侵权；（ii）产品责任索赔；（iii）应用程序不符合任何相关法律或监管要求的索赔；以及（iv）根据消费者保护法律或类似法律提出的索赔。

11.5 哈曼为所有损失/损害赔偿应当向您承担的累计责任（按相关法律规定承担的涉及人身伤害的责任除外）在任何情况下不超过50美元。  即使任何救济未能实现其根本目的，前述限制也应当在适用法律允许的最大范围内适用。

12.    免责声明

12.1 如果您是在美国、拉丁美洲、加拿大、日本或者加勒比地区取得的应用程序，则尽管您可能因任何原因而发生任何损失/损害赔偿，您仍须自行承担下载、安装和使用应用程序的风险。对于应用程序或应用程序的安装程序直接或间接引起或导致的或者本协议引起或导致的损失/损害赔偿，哈曼声明不承担任何责任。

12.2 如果您是在欧洲、中东、非洲、亚洲或大洋洲取得的应用程序，则尽管您可能因任何原因而发生任何损失/损害赔偿，您仍须自行承担下载、安装和使用应用程序的风险。对于应用程序或应用程序的安装程序直接或间接引起或导致的或者本协议引起或导致的损失/损害赔偿，哈曼声明不承担任何责任。本协议内的任何规定均不对以下各项进行限制：（i）哈曼及其关联单位、高管、董事、员工、代理人、供应商和许可方为其过失导致的人身伤害或死亡承担的责任；（ii）哈曼为欺诈性的失实陈述承担的责任；或（iii）根据相关法律规定不可 排除的任何哈曼责任。

12.3 即使任何救济未能实现其根本目的，前述免责声明也应当在适用法律允许的最大范围内适用。

13.    一般规定

13.1 本协议应受美国纽约州实体法管辖并应按之进行解释，不适用法律冲突原则。您与哈曼均同意，《联合国国际货物销售合同公约》不适用于本协议并且排除可能就本协议执行的任何交易。您与哈曼均同意，纽约州南区的美国区法院具有对物管辖权和对人管辖权。在起因于本协议的任何诉讼中获胜的一方除其他可以获得的救济以外，其所发生的合理律师费以及相关费用有权获得赔偿。  您使用应用程序还须遵守其他当地、州级、国家或国际法律。

13.2 未经哈曼事先书面同意，您不得将您在本协议项下的权利或义务全部或部分转让或委托给他人，转让或委托给接受该产品持有或所有权并同意接受本协议条款约束的人或实体的除外。

13.3 本协议第2条、第4条、第6条、第8条到第15条在本协议终止和/或到期后继续有效、

13.4 对本协议作出的任何修正或者修改必须采取书面形式并且须经您和哈曼的授权代表签字确认。本协议构成您与哈曼之间就本协议标的达成的最终完整协议。如果哈曼的任何支持服务政策或计划中的任何规定同本协议的条款冲突，则应当以本协议的条款为准。

13.5 如果本协议的任何条款被裁定为无效、不可执行或者非法，则本协议其他条款继续完全有效。

13.6 任何一方没有行使本协议下的任何权利，没有要求履行本协议项下的任何义务或者没有追究对方的违约责任不得视为该方放弃于日后行使权利或追究日后违约的责任。

13.7 与应用程序有关的问题、投诉或索赔都可以向哈曼国际工业公司提出，其地址为100 Sample Avenue, Exampleton, ZZ 00000，联系人为：________。

14.    出口、转口、转让和使用管制

14.1 哈曼根据本协议规定提供的应用程序、文件和技术或者直接产品（统称为“应用程序与技术”）须受美利坚合众国（简称为“美国”）以及任何其他相关国家的法律法规规定的出口管制。您应当遵守这些对哈曼应用程序与技术的出口、转口、进口、转让和使用具有约束力的法律法规，并且应当取得美国以及当地要求的所有授权、批准或许可。尤其是（但不限于此），应用程序与技术不得出口或转口到：（a）任何受到禁运制裁的国家；或（b）被列入美国财政部《特别指定国民清单》或者美国商务部《被拒绝人员清单》或《实体清单》的人。  使用应用程序，就代表您承诺并保证您没有位于任何此类国家，也没有被列入任何该类清单中。   您还同意，您不会将哈曼的该产品用于美国法律禁止的任何目的，包括但不限于开发、设计、制造或者生产核、化学或者生物导弹或武器。  您同意提供确保获得授权或许可合理所需的任何其他信息、支持文件和协助。

15.    美国政府最终用户购买人

15.1 应用程序和文件属于《联邦采办条例》（FAR）（详见《美国联邦法规汇编》第48编）第2.101条所定义的“商业项目”，包括 《联邦采办条例》 第12.212条所提及的“商业计算机软件”和“商业计算机软件文件”。根据 《联邦采办条例》 第12.212条规定以及《联邦采办条例国防部补充条例》。第227.7202-1条到第227.7202-4条规定，尽管存在任何其他《联邦采办条例》规定或者以本协议为组成部分的任何协议存在任何相反规定，您可以在本协议规定的权限内向政府最终用户提供应用程序和文件，或者在本协议允许的情况下，政府用户可以在本协议规定的权限内取得应用程序和文件。政府使用应用程序和/或文件即构成其同意应用程序和文件属于“商业计算机软件”和“商业计算机软件文件”并同意接受本协议规定的权利和限制。

本协议末尾

";
            // This is a separate if rather than an else-if, so it still runs after the Chinese
            // branch. For "ZH" its condition is false and the Chinese text stays. For "EN" only
            // this assignment runs. The English literal uses the verbatim-string escape for
            // straight quotes: each doubled pair, such as the two quote characters around U.S.,
            // shows as one double quote on screen. When editing this text, keep those pairs
            // doubled. A single unpaired straight quote would end the literal early and stop the
            // file from compiling.
            if (App.Lang == "EN")
                TextMessage.Text = @"

End User License Agreement


IMPORTANT: Please read this End User License Agreement (“EULA”) carefully. It is very important that You ensure that You are purchasing rights to (or are provided with) Talvitra software applications or product from an approved source and that You, or the entity You represent have been registered as the end user for the purposes of this EULA. If You are not registered as the end user You have no license to use the Application. Assuming You have purchased rights (or were supplied with access rights to the Application) from an approved source, the downloading, installing or use of the Application constitutes acceptance of this EULA.  Please read this EULA carefully before installing the Application.

This EULA is binding between You, as the original purchaser (or original recipient)  and Talvitra International Industries, Incorporated and its Affiliates (“Talvitra”) for the software, services and support material, if any, that are the subject matter of this EULA. Apple, Inc. (“Apple”) is not a party to this EULA and is not responsible for any content related to the Application.  You agree that Apple and Apple’s subsidiaries are third party beneficiaries under this EULA, and upon acceptance of the terms and conditions of this EULA, Apple will have the right to enforce the EULA against You as a third party beneficiary of the EULA.

1.    BACKGROUND.

1.1    You desires to license the Application for the sole purpose of installing or using the Application in the operation and/or maintenance of a Talvitra product.

1.2    Talvitra desires to license such Application to You for use exclusively in connection with a Talvitra product.   Such use shall be at Your sole risk.

You and Talvitra further agree as follows:

2.    DEFINITIONS.

2.1    “Affiliates” shall mean with respect to Talvitra, a person or entity that, directly or indirectly, controls, is controlled by, or is under common control with Talvitra. With respect to an Affiliate, “control” shall mean the possession, directly or indirectly, of the power to direct or cause the direction of the actions and/or policies and management of a person or entity, whether by the ownership of stock, by ownership of voting security, by contract or by other method.

2.2    “You” or “Your” shall mean the person or entity accepting this EULA, and uses the Application for the Product.

2.3    “Product” shall mean the Talvitra-branded product intended for use with the Application.

2.4    “Application” shall mean the software, software components and related documentation (hardcopy and/or electronic copies) that accompany this EULA and that corresponds to the software program that was purchased from or was provided by an authorized Talvitra source.

3.    LICENSE.

3.1    Download,  installation  and/or  use  of  the  Application  constitutes  acceptance  of  this EULA.  This EULA and any related policies found in embedded links may be periodically updated.

3.2    Talvitra grants to You a non-exclusive and non-transferable license to use the Application on one (1) Apple device that You own or control, exclusively for the purpose of use with Products, and as permitted by the Usage Rules set forth in Apple’s App Store Terms and Conditions (the “Usage Rules”).  This license does not represent a sale of software or permission to lend, sell, redistribute, sublicense, lease or rent the Application to other parties.

3.3    Talvitra retains all rights, title and interest in and to the Application.

4.    LICENSE RESTRICTIONS.

4.1    This license does not allow use of the Application on any device that You do not own or control.

4.2    Use on a network or on multiple devices at the same time is strictly prohibited.

4.3    The Application may not be copied or reproduced in whole or in part except for archival purposes of the Application components through authorized use or as permitted by law.

4.4    You shall not remove any notices, including but not limited to copyright, trademark, or other proprietary rights notices, or any disclaimers or warning notices included on or embedded in the Application.

4.5    You may not transfer, transmit, or export the Application in whole or in part to another user unless expressly authorized under this EULA.

4.6    You shall not make any attempt to disassemble, decompile, reverse engineer or otherwise convert any part of the Application to a human-perceivable form or assist or attempt to assist another person to do the same.

4.7    You shall not modify the Application in any manner.

4.8    Your rights in the Application shall be limited to those expressly granted in this EULA.

4.9    The Application may enable access to Talvitra’s and other third party services and web sites (collectively and individually, “Services”).  Use of the Services may require internet access for which You must accept other additional terms of service, for which neither Talvitra nor Apple are liable to You for any losses, damages, or claims.

5.    SERVICES

5.1    You understand that by using any of the Services, You may encounter content that may be deemed offensive, indecent, or objectionable, which content may or may not be identified as having explicit language, and that the results of any search or entering of a particular URL may automatically and unintentionally generate links or references to objectionable material. Nevertheless, You agree to use the Services at Your sole risk and acknowledge that Apple has no obligation to furnish any Services related to the Application.  Neither Talvitra nor Apple shall have any liability to You for content that may be found to be offensive, indecent, or objectionable.

5.2    Certain Services may display, include or make available content, data, information, applications or materials from third parties (“Third Party Materials”) or provide links to certain third party web sites. By using the Services, You acknowledge and agree that Talvitra and Apple are not responsible for examining or evaluating the content, accuracy, completeness, timeliness, validity, copyright compliance, legality, decency, quality or any other aspect of such Third Party Materials or web sites.  Neither Talvitra nor Apple warrant, endorse, or assume any liability or responsibility to You or any other person for any third-party Services, Third Party Materials or web sites, or for any other materials, products, or services of third parties. Third Party Materials and links to other web sites are provided solely as a convenience to You. Financial information displayed by any Services is for general informational purposes only and is not intended to be relied upon as investment advice. Before executing any securities transaction based upon information obtained through the Services, You should consult with a financial professional. Location data provided by any Services is for basic navigational purposes only and is not intended to be relied upon in situations where precise location information is needed or where erroneous, inaccurate or incomplete location data may lead to death, personal injury, property or environmental damage. Neither Apple, Talvitra nor any of its content providers, guarantees the availability, accuracy, completeness, reliability, or timeliness of stock information or location data displayed by any Services.

5.3    You agree that Services may contain proprietary content, information and material that is protected by applicable intellectual property and other laws, including but not limited to copyright, and that You will not use such proprietary content, information or materials in any way, except for permitted use of the Services. No portion of the Services may be reproduced in any form or by any means. You agree not to modify, rent, lease, loan, sell, distribute, or create derivative works based on the Services, in any manner, and You shall not exploit the Services in any unauthorized way whatsoever, including but not limited to, by trespass or burdening network capacity. You further agree not to use the Services in any manner to harass, abuse, stalk, threaten, defame or otherwise infringe or violate the rights of any other party, and that neither Talvitra or Apple is not in any way responsible for any such use by You, nor for any harassing, threatening, defamatory, offensive or illegal messages or transmissions that You may receive as a result of using any of the Services.

5.4    In addition, third party Services and Third Party Materials that may be accessed from, displayed on, or linked to or from authorized devices or platforms are not available in all languages or in all countries.  Neither Talvitra or Apple make any representation that such Services and Materials are appropriate or available for use in any particular location. To the extent You choose to access such Services or Materials, You do so at Your own initiative and are responsible for compliance with any applicable laws, including but not limited to applicable local laws. Talvitra and its licensors, reserve the right to change, suspend, remove, or disable access to any Services in its control at any time without notice. In no event will Talvitra be liable for the removal of or disabling of access to any such Services. Talvitra may also impose limits on the use of or access to certain Services within its control, in any case and without notice or liability.

6.    PROPRIETARY RIGHTS.

6.1    All intellectual property rights in the Application and all modifications, updates, upgrades to and derivative works based upon the Application belong solely to Talvitra, and You do not acquire any rights in them.

6.2    Talvitra reserves the sole and exclusive right at its discretion to assert claims against third parties for infringement or misappropriation of its intellectual property rights in the Application.

6.3    In the event of any third party claim that the Application or Your possession and use of the Application infringes the rights of a third party, you acknowledge that Talvitra and not Apple will be solely responsible for the investigation, defense, settlement, and discharge of any such intellectual property claim.


7.    CONSENT TO USE DATA.

7.1    You agrees that Talvitra may collect and use technical data and related information, including but not limited to technical information about the device, system, application software, and peripherals, that is gathered periodically to facilitate the provision of software updates, product support, and other services related to the Application.  Talvitra may use this data, as long as it does not personally identify You, to improve its products or to provide services or technologies to You.

7.2    The Application collects and processes data with Google Analytics.  How Google uses data is described in the link below for Google Analytics.  The Talvitra Privacy Policy at the link below describes how You may consent to the storing and accessing of cookies and other information on your Application.

8.    TERMINATION.

8.1    Without prejudice to any other rights, Talvitra may terminate this EULA without notice if You fails to comply with the terms and conditions of this EULA.

8.2    You may terminate this EULA without notice to Talvitra by ceasing use of and destroying all copies of the Application, including all archival copies.

8.3    Upon termination of the EULA for any reason, You shall immediately cease use of the Application, and destroy all copies of the Application, including all archival copies.

9.    YOUR REPRESENTATIONS

9.1 If You are a company, the acceptor of this EULA warrants that he/she has the authority to contract on behalf of and bind Your company. If You are an individual, You represent that You have the legal capacity to enter into a binding agreement and that You are of the age of consent.

10.    DISCLAIMER OF WARRANTIES.

10.1    TO THE MAXIMUM EXTENT PERMITTED BY APPLICABLE LAW, TALVITRA PROVIDES THE APPLICATION AND SERVICES “AS IS” AND WITH ALL FAULTS.  TALVITRA DISCLAIMS ALL OTHER WARRANTIES, WHETHER EXPRESS, IMPLIED OR STATUTORY, OR ARISING BY CUSTOM OR TRADE USAGE, INCLUDING BUT NOT LIMITED TO THE IMPLIED WARRANTIES OF MERCHANTABILITY, FITNESS FOR A PARTICULAR PURPOSE, AND NON-INFRINGEMENT OF THIRD PARTY RIGHTS.

10.2    TALVITRA PROVIDES THE APPLICATION WITHOUT WARRANTY OF ACCURACY, SATISFACTORY QUALITY, TITLE, QUIET ENJOYMENT, OR QUIET POSSESSION. TALVITRA DOES NOT WARRANT THAT THE OPERATION OF THE APPLICATION OR SERVICES WILL BE UNINTERRUPTED OR ERROR-FREE, OR THAT DEFECTS IN THE APPLICATION OR SERVICES WILL BE CORRECTED.  NO ORAL OR WRITTEN INFORMATION OR ADVICE GIVEN BY TALVITRA OR ITS AUTHORIZED REPRESENTATIVE SHALL CREATE A WARRANTY.  SHOULD THE APPLICATION OR SERVICES PROVE DEFECTIVE, YOU ASSUME THE ENTIRE COST OF ALL NECESSARY SERVICING REPAIR, OR CORRECTION.

10.3    You and Talvitra acknowledge that Apple does not have any warranty obligation for the Application, and to the extent permitted under the law, any claims, losses, liabilities, damages, costs, or expenses attributable to any failure to conform to any warranty will by Your responsibility.

10.4    In the event of any failure of the Application to conform to its warranty, You may notify Apple, and Apple will refund the purchase price of the Application to You.  Any other claims, losses, liabilities, damages, costs, or expenses attributable to any failure to conform to any warranty shall be Your sole responsibility.

11.    LIMITATION OF LIABILITY.

11.1    If You acquired the Application in the United States, Latin America, the Caribbean or Canada, regardless of whether any remedy set forth in this EULA fails its essential purpose, in no event will Talvitra or its suppliers be liable for any lost revenue, profit, or lost or damaged data, business interruption, loss of capital, or for special, indirect, consequential, incidental, or punitive damages however caused, regardless of the theory of liability, or whether arising out of the use of or inability to use the Application, and even if Talvitra or its suppliers or licensors have been advised of the possibility of such damages. Because some States or jurisdictions do not allow limitation or exclusion of consequential or incidental damages, the above limitation may not apply to You.

11.2    If You acquired the software in Japan, except for liability arising out of or in connection with death or personal injury, fraudulent misrepresentation, and regardless of whether any remedy fails its essential purpose, in no event will Talvitra, its affiliates, officers, directors, employees, agents, suppliers and licensors be liable for any lost revenue, profit, or lost or damaged data, business interruption, loss of capital, or for special, indirect, consequential, incidental, or punitive damages however caused and regardless of the theory of liability, or whether arising out of the use of or inability to use the Application, even if Talvitra or any approved source or their suppliers or licensors have been advised of the possibility of such damages.

11.3    If You acquired the software in Europe, the Middle East, Africa, Asia or Oceania, in no event will Talvitra, its affiliates, officers, directors, employees, agents, suppliers and licensors, be liable for any lost revenue, lost profit, or lost or damaged data, business interruption, loss of capital, or for special, indirect, consequential, incidental, or punitive damages, whether arising in contract or tort (including negligence), or whether arising out of the use of or inability to use the Application, even if, in each case, Talvitra, its affiliates, officers, directors, employees, agents, suppliers and licensors, have been advised of the possibility of such damages. Because some States or jurisdictions do not allow the limitation or exclusion of consequential or incidental damages, the above limitation may not fully apply to You. The foregoing exclusion shall not apply to any liability arising out of or in connection with: (i) death or personal injury, (ii) fraudulent misrepresentation, or (iii) Talvitra’s liability in connection with any terms that cannot be excluded under applicable law.

11.4    Talvitra, and not Apple, is solely responsible to You and any third parties to address any third party claims arising from the use or possession of the Application, including but not limited to:  (i) infringement, (ii) product liability claims, (iii) any claim that the Application fails to conform to any applicable legal or regulatory requirement, and (iv) any claims arising under consumer protection or similar legislation.

11.5    In no event shall Talvitra’s total liability to You for all damages (other than as may be required by applicable law in cases involving personal injury) exceed $50.  The foregoing limitations shall apply to the maximum extent permitted by applicable law, even if any remedy fails its essential purpose.

12.    DISCLAIMERS

12.1     If You acquired the Application in the United States of America, Latin America, Canada, Japan or the Caribbean, notwithstanding any damages that You might incur for any reason, the download, installation and use of the Application is at Your sole risk. Talvitra disclaims all liability with respect to damages arising from or caused, directly or indirectly, by the Application, the installation process for the Application or arising from or caused by this EULA.

12.2    If You acquired the Application in Europe, the Middle East, Africa, Asia or Oceania, notwithstanding any damages that You might incur for any reason, the download, installation and use of the Application is at Your sole risk. Talvitra disclaims all liability with respect to damages arising from or caused, directly or indirectly, by the Application, the installation process for the Application or arising from or caused by this EULA. Nothing in the EULA shall limit (i) the liability of Talvitra, its affiliates, officers, directors, employees, agents, suppliers and licensors to You for personal injury or death caused by their negligence, (ii) Talvitra’s liability for fraudulent misrepresentation, or (iii) any liability of Talvitra which cannot be excluded under applicable law.

12.3 The foregoing disclaimers shall apply to the maximum extent permitted by applicable law, even if any remedy fails its essential purpose.

13.    GENERAL PROVISIONS.

13.1    This EULA shall be governed by and construed in accordance with the substantive laws of the state of New York, excluding its conflict of law principles. You and Talvitra agree to exclude the United Nations convention on contracts for the international sale of goods under this EULA and any transaction that may be implemented in connection with this EULA. You and Talvitra agree that the subject matter and personal jurisdiction are proper in the courts located in United States of America District Court for the Southern District of New York. The prevailing party in any litigation arising from this EULA shall be entitled to recover reasonable attorneys’ fees and related expenses, in addition to any other relief granted.  Your use of the Application may also be subject to other local, state, national, or international laws.

13.2    You may not assign or delegate all or any part of Your rights or obligations under this EULA without the prior written consent of Talvitra, except to a person or entity that accepts possession or title of the Product and who agrees to be bound by the terms of this EULA.

13.3    Articles 2, 4, 6, 8, 9, 10, 11, 12, 13, 14, and 15 shall survive the termination and/or expiration of this EULA.

13.4    Any amendment to or modification of this EULA must be made in writing and signed by an authorized representative of both You and Talvitra. This EULA is the complete and final agreement between You and Talvitra with respect to the subject matter of this EULA. To the extent that any terms of any Talvitra policies or programs for support services conflict with the terms of this EULA, the terms of this EULA shall control.

13.5    If any provision of this EULA is held to be void, invalid, unenforceable or illegal, the other provisions shall continue in full force and effect.

13.6    The failure of either party to enforce any rights or obligations under this EULA, or to take any action against the other party in the event of any breach, shall not be considered a waiver to subsequent enforcement of rights or subsequent actions in the event of future breaches.

13.7    Questions, complaints or claims with respect to the Application may be directed to Talvitra at Talvitra International Industries, Incorporated, 100 Sample Avenue, Exampleton, ZZ 00000, Attention:

14.    Export, Re-Export, Transfer and Use Controls.

14.1    The Application, documentation and technology or direct products (“Application and Technology”), supplied by Talvitra under this EULA are subject to export controls under the laws and regulations of the United States (""U.S."") and any other applicable countries' laws and regulations. You shall comply with such laws and regulations governing export, re-export, import, transfer and use of the Talvitra Application and Technology and will obtain all required U.S. and local authorizations, permits, or licenses. In particular, but without limitation, the Application and Technology may not be exported or re-exported (a) into any embargoed countries or (b) to anyone on the U.S. Treasury Department’s list of Specially Designated Nationals or the U.S. Department of Commerce’s Denied Persons or Entity List.  By using the Application, You represent and warrant that You are not located in any such country or on any such list.   You also agree that you will not use the Talvitra Products for any purposes prohibited by United States law, including without limitation, the development, design, manufacture or production of nuclear, chemical, or biological missiles or weapons.  You agree to provide any other information, support documents, and assistance as may reasonably be required in connection with securing authorizations or licenses.

15.    U.S. Government End User Purchasers

15.1    The Application and documentation qualify as ""Commercial Items,"" as that term is defined at Federal Acquisition Regulation (""FAR"") (48 C.F.R.) §2.101, consisting of ""Commercial Computer Software"" and ""Commercial Computer Software Documentation"" as such terms are used in FAR §12.212. Consistent with FAR §12.212 and DoD FAR Supp. §227.7202-1 through §227.7202-4, and notwithstanding any other FAR or other contractual clause to the contrary in any agreement into which this EULA may be incorporated, You may provide to a Government end user or, if the EULA is direct, a Government  user will acquire, the Application and documentation with only those rights set forth in this EULA. Use of either the Application or documentation or both constitutes agreement by the Government that the Application and documentation are ""Commercial Computer Software"" and ""Commercial Computer Software Documentation,"" and constitutes acceptance of the rights and restrictions in this EULA.

End of EULA


";
        }
    }
}
